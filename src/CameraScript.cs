/*
 * Makes the camera follow hubble sideways and zoom its orthographic view vertically. Start records
 * the camera's starting y and size and podloga's y, which later frames compare against. Each
 * LateUpdate first runs checkZoomAndTranslate. When hubble rises far above podloga's starting
 * height, the view grows and the camera lifts. When hubble comes back down, the view shrinks
 * toward the starting size and the camera lowers. LateUpdate tracks hubble's x itself only when
 * that method reports that it did not move the camera.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public Transform hubble;
	public Transform podloga;
	private float distance = 10.0f;
	/// <summary>
	/// Never assigned, so it is 0. With maximum it bounds the camera's x, so the camera does not
	/// follow hubble below x = 0.
	/// </summary>
	private float minimum;
	private float maximum = 1000000f;

	private Vector3 velocity = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Lowest camera y: zooming out clamps y to at least this, and zooming in stops lowering the
	/// camera once y is back at or below it.
	/// </summary>
	private float initCameraY;
	/// <summary>
	/// Shrinking only happens while the current size is above this starting size.
	/// </summary>
	private float initialZoom;

	private Vector3 podlogaVInit;
	private float podlogaVInitY;

	private Vector3 podlogaVInitViewport;
	private Vector3 podlogaVInitViewportOnZoomInStart = new Vector3(-1, -1, -1);

	private float dampTime = 0.3f;

	private float podlogaToCamInitY;
	// Use this for initialization
	void Start () {
		initCameraY = transform.camera.transform.position.y;
		initialZoom = camera.orthographicSize;

		podlogaVInitY = podloga.position.y;

		podlogaVInit = camera.WorldToViewportPoint(podloga.position);
        podlogaVInitViewport = camera.WorldToViewportPoint(podloga.position);

        podlogaToCamInitY = (Camera.main.transform.position - podloga.position).magnitude;

	}

	// Update is called once per frame
	void Update () {
	}

	void LateUpdate()
	{
		bool shouldUpdatePosition = checkZoomAndTranslate();
		if (shouldUpdatePosition)
		{
			// Leads hubble by one physics step, then clamps. For example x = 10, velocity.x = 5
			// and fixedDeltaTime 0.02 give 10.1. The camera's y and z are kept.
			transform.position = new Vector3(Mathf.Clamp(hubble.position.x + (hubble.rigidbody2D.velocity.x * (Time.fixedDeltaTime)), minimum, maximum), transform.position.y, transform.position.z);
		}
	}

	
	/// <summary>
	/// Returns false when it has already placed the camera this frame and true when LateUpdate
	/// should do the plain x-follow. Twice the orthographic size is the view height, and both
	/// branches compare hubble's gap from podloga's starting y against it.
	/// </summary>
	private bool checkZoomAndTranslate()
	{
		bool resUpdateTransform = true;
		
		Vector3 viewPortPoint = camera.WorldToScreenPoint(hubble.position);

        // The gap is reduced by podloga's box height, hubble's circle diameter and 2 more units.
        // Its ratio to the view height becomes the zoom-out target factor.
        float podlogaYZoomNew = Mathf.Abs(podlogaVInitY - hubble.transform.position.y - ((BoxCollider2D)podloga.transform.collider2D).size.y - ((CircleCollider2D)hubble.transform.collider2D).radius * 2 - 2);

        float podlogaYNew = Mathf.Abs(podlogaVInitY - hubble.transform.position.y);
       
        float podlogaYFactor = podlogaYZoomNew / (camera.orthographicSize * 2);

        // Zooms out only while hubble is rising and the gap reaches 95% of the view height. For
        // example, with size 5 (height 10), a gap of 12, box height 1 and radius 0.5, the reduced
        // gap is 16 and the factor is 1.6. With deltaTime 0.02, Lerp(5, 8, 0.02) gives 5.06.
        if(podlogaYNew >= camera.orthographicSize * 2 * 0.95f && hubble.rigidbody2D.velocity.y > 0)
        {
            resUpdateTransform = false;
            float prevSize = Camera.main.orthographicSize;
            float newOrtoSize = Mathf.Lerp(Camera.main.orthographicSize, Camera.main.orthographicSize * podlogaYFactor, Time.deltaTime);

            if (newOrtoSize > prevSize)
            {
                Camera.main.orthographicSize = newOrtoSize;

                // Raising y by half the size increase keeps the bottom edge of the view fixed,
                // because that edge sits at y minus the size. In the example, y rises by 0.06 and
                // is held between initCameraY and 100.
                float adddToCamPos = ((2 * Camera.main.orthographicSize) - (2 * prevSize));

                transform.position = new Vector3(Mathf.Clamp(hubble.position.x + (hubble.rigidbody2D.velocity.x * (Time.fixedDeltaTime)), minimum, maximum), Mathf.Clamp(transform.position.y + adddToCamPos/2, initCameraY, 100), transform.position.z);
            }
            else
            {
            	// A factor of 1 or less gives no growth, so control falls back to the plain
            	// x-follow.
            	resUpdateTransform = true;
            }
        }

        else if (podlogaYNew < 2 * Camera.main.orthographicSize * 0.95f)
        {
            // This branch builds its factor from the raw gap, with no collider sizes subtracted.
            podlogaYFactor = podlogaYNew / (camera.orthographicSize * 2);

        	resUpdateTransform = false;

	        float prevSize = Camera.main.orthographicSize;

        	// A factor above 1 is reflected to 2 minus the factor, so the target still lies below
        	// the current size. For example, 1.2 becomes 0.8.
        	float startFactor = 2 - podlogaYFactor;
        	if(podlogaYFactor <= 1)
        	{
        		startFactor = podlogaYFactor;
        	}

	        float newOrtoSize = Mathf.Lerp(Camera.main.orthographicSize, Camera.main.orthographicSize * startFactor, Time.deltaTime);

	        if (camera.orthographicSize > initialZoom)
	        {
            	if (newOrtoSize < prevSize)
            	{
            		Camera.main.orthographicSize = newOrtoSize;
            	}
            	else
            	{
                	resUpdateTransform = true;
            	}
            }


            if (!resUpdateTransform)
            {
                // If the size did not change, adddToCamPos is 0 and y stays. Otherwise y drops by
                // half the shrink, with no lower clamp here.
                if (transform.position.y > initCameraY)
                {
                    float adddToCamPos = ((2 * Camera.main.orthographicSize) - (2 * prevSize));
                    transform.position = new Vector3(Mathf.Clamp(hubble.position.x + (hubble.rigidbody2D.velocity.x * (Time.fixedDeltaTime)), minimum, maximum), transform.position.y + adddToCamPos/2, transform.position.z);
                }
                else
                {
                    resUpdateTransform = true;
                }   
            }
        }

		return resUpdateTransform;
	}

	/// <summary>
	/// Works in screen pixels: growth above 95% of the pixel height raises y by 0.03 per call. Each
	/// step moves the size 5% toward 1.1 times itself, so 5 becomes 5.025.
	/// </summary>
	private bool checkZoomAndTranslateOld()
	{
		bool resUpdateTransform = true;
		
		Vector3 viewPortPoint = camera.WorldToScreenPoint(hubble.position);
		
		float diff = Mathf.Abs(podlogaVInit.y - viewPortPoint.y);
		
		if (diff >= camera.pixelHeight * 0.95f)
		{
			if(hubble.rigidbody2D.velocity.y >= 0)
			{
				resUpdateTransform = false;
				
				transform.position = new Vector3(Mathf.Clamp(hubble.position.x, minimum, maximum), transform.position.y + 0.03f, transform.position.z);
				Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Camera.main.orthographicSize * 1.1f, 0.05f);
			}
		}
		if (diff < camera.pixelHeight * 0.95f)
		{
			if(hubble.rigidbody2D.velocity.y < 0)
			{
				resUpdateTransform = false;
				if (camera.orthographicSize > initialZoom)
				{
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Camera.main.orthographicSize * 0.9f, 0.05f);
				}
				
				if (transform.position.y > initCameraY)
				{
					transform.position = new Vector3(Mathf.Clamp(hubble.position.x, minimum, maximum), transform.position.y - 0.03f, transform.position.z);
				}
				else
				{
					resUpdateTransform = true;
				}
				
			}
		}
		
		return resUpdateTransform;
	}
}
