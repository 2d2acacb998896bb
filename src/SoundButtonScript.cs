/*
 * Toggles the saved sound setting when a press ends on the BtnSound collider and shows the
 * matching sprite. Input is ignored while loading is on or the premium group is active; mouse or a
 * single touch is read depending on GameSettingsScript.touchMode.
 */
using UnityEngine;

public class SoundButtonScript : MonoBehaviour
{
	public Camera camera;
	public Sprite spriteSoundOn;
	public Sprite spriteSoundOff;
	public AAMainMenuActivityScript mainMenuActivityScript;
	public GameObject getPremiumGroup;
	public AnimationLenseScript animationLenseScript;

	void Start ()
	{
		updateSprite ();
	}

	public void positionItself ()
	{
		if (GameControllerScript.isIpad ()) {
			// The button sits 2.5 units right of the lens's left border on an iPad, 3.7 elsewhere.
			transform.position = new Vector3 (animationLenseScript.leftBorder + 2.5f, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3 (animationLenseScript.leftBorder + 3.7f, transform.position.y, transform.position.z);
		}
	}

	void Update ()
	{
		if (mainMenuActivityScript.isLoadingOn == false && getPremiumGroup.active == false) {

			if (!GameSettingsScript.touchMode) {

				if (Input.GetMouseButtonUp (0)) {
					handleEventEnded (Input.mousePosition);
				}

			} else {

				if (Input.touchCount == 1) {

					// Acts only with exactly one touch, when it ends or is canceled.
					if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
						handleEventEnded (Input.GetTouch (0).position);
					}
				}
			}
		}
	}

	void handleEventEnded (Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay (eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection (ray);

		if (hit.collider != null) {

			if (hit.collider.name.Equals ("BtnSound")) {
				toggleSound ();
			}
		}
	}

	void toggleSound ()
	{
		if (GameControllerScript.isSoundOn ()) {
			GameControllerScript.saveSoundOn (0);
		} else {
			GameControllerScript.saveSoundOn (1);
			// The click sound plays only when sound is being switched on.
			if (audio != null) {
				audio.Play ();
			}
		}
		updateSprite ();
	}

	void updateSprite ()
	{
		if (GameControllerScript.isSoundOn ()) {
			transform.GetComponent<SpriteRenderer> ().sprite = spriteSoundOn;
		} else {
			transform.GetComponent<SpriteRenderer> ().sprite = spriteSoundOff;
		}
	}
}
