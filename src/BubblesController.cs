/*
 * Drives a bubble's flying state and squash-and-stretch scaling. Start looks up an optional child
 * particle system named "CFXM_Poof_Yellow", whose presence makes isYellow true, and records the
 * starting height. Update sets isFlying once the bubble rises 1.5 units above that height.
 * Touching a "Podloga"-tagged object while flying, or any "Player"-tagged object, stores an impact
 * magnitude and sets playScaleAnimation, which FixedUpdate plays as a 0.2 s squash sized by that
 * magnitude. The public animateBubbleUpScale emits particles and, about a frame later, requests a
 * 0.3 s stretch that runs only while no squash is active. Both animations finish through
 * resetBubbleScale.
 */
using UnityEngine;
using System.Collections;

public class BubblesController : MonoBehaviour
{
    // EEEEEEEE ova boja je bitna, 4 dana mi je trebalo da skontam...
    public Color colorActive = new Color(255, 255, 255, 255);
    public float initForce = 750;

    public Color color = colorBlue;

    /// <summary>
    /// Set true by rising 1.5 units above initY, or by leaving a Podloga contact while shootUp is
    /// set. It is cleared on every Podloga contact. A Podloga landing squashes the bubble only when
    /// this was true.
    /// </summary>
    public bool isFlying;
    public bool isDead;
    public bool shootUp;

    private static Color colorBlue = new Color(0, 0.8f, 0.8f, 1);
    private static Color colorRed = new Color(255, 0, 0, 1);

    /// <summary>
    /// Impact strength from the last collision that started a squash. FixedUpdate divides it by 50
    /// or 90 to get the per-step scale change.
    /// </summary>
    private float lastCollisionMagnitude = 0;
    private float lastHubbleMagnitude = 0;

    //Scale animation
    private bool playScaleAnimation = false;
    private float playScaleAnimationElapsed;
    private GameObject hubble;

    //Up scale animation
    private float playUpScaleAnimationElapsed = 0;
    private bool playUpScaleAnimation = false;

    private ParticleSystem particleSystemYellowBubble;
        
    // Use this for initialization
    void Start()
    {
        // Any UnityException during the lookup leaves particleSystemYellowBubble null, so the
        // bubble behaves as not yellow.
        try {
            GameObject particleSystemYellowBubbleGO = BubblesController.getChildGameObject(gameObject, "CFXM_Poof_Yellow");
            if (particleSystemYellowBubbleGO != null)
            {
                particleSystemYellowBubble = (ParticleSystem)particleSystemYellowBubbleGO.GetComponent("ParticleSystem");
            }
        }
        catch(UnityException e)
        {

        }

        hubble = GameObject.Find("Hubble");

        // Starting height that Update compares against to decide when the bubble counts as flying.
        initY = transform.position.y;
       
        // colorActive copies color but with alpha forced to 1. For example, the default colorBlue
        // (0, 0.8, 0.8, 1) stays unchanged.
        colorActive = color;
        colorActive.a = 1;
    }

    public bool isYellow() {
        return particleSystemYellowBubble != null;
    }

    float initY = 0;

    // Update is called once per frame
    void Update()
    {

        if (particleSystemYellowBubble != null)
        {
            if (particleSystemYellowBubble.isPlaying)
            {
                // The child's world X rotation is pinned to 90 every frame while the effect plays,
                // keeping Y and Z. Rotating the bubble would otherwise turn the effect with it.
                particleSystemYellowBubble.transform.eulerAngles = new Vector3(90, particleSystemYellowBubble.transform.eulerAngles.y, particleSystemYellowBubble.transform.eulerAngles.z);
            }
        }

        // Example: with initY 2, isFlying becomes true once y exceeds 3.5. Nothing in Update
        // clears it again; only collisions do.
        if ((transform.position.y > initY + 1.5f))
        {
            isFlying = true;
        }
       
    }

    //BELOW IS TRICK TO MAKE THOSE PARTICLE SYSTEMS WORK AS THEY SHOULD
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // GetComponentsInChildren includes the object itself and, by default, only active
        // children. The first name match is returned, or null when none matches.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            if (t.gameObject.name == withName)
            {
                return t.gameObject;
            }
        }
        return null;
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Podloga"))
        {
            // Only a contact made while flying starts a squash, and a squash already playing is
            // not restarted by further contacts.
            if (!playScaleAnimation && isFlying)
            {
                playScaleAnimation = true;
                // c is the other body's mass times relative velocity over the mass sum, so m is
                // reduced mass times relative velocity. Example: masses 1 and 1 at relative speed
                // 20 give c = 10 and m = 10. Dividing by 10 leaves 1, which FixedUpdate raises to
                // 2.
                Vector2 c = collision.rigidbody.mass * collision.relativeVelocity / (this.rigidbody2D.mass + collision.rigidbody.mass);
                Vector2 m = c * this.rigidbody2D.mass;
                lastCollisionMagnitude = m.magnitude;
                // Only Podloga impacts are divided by 10, so landings squash far less than player
                // hits of the same speed.
                lastCollisionMagnitude = lastCollisionMagnitude / 10f;
            }
            isFlying = false;
        }
        if (collision.gameObject.tag.Equals("Player"))
        {
            if (!playScaleAnimation)
            {
                playScaleAnimation = true;

                // Player hits need no isFlying and keep the full magnitude. Example: own mass 1,
                // player mass 3, relative speed 4 give c = 3 and m = 3, so magnitude 3.
                Vector2 c = collision.rigidbody.mass * collision.relativeVelocity / (this.rigidbody2D.mass + collision.rigidbody.mass);
                Vector2 m = c * this.rigidbody2D.mass;
                lastCollisionMagnitude = m.magnitude;
            }
        }
    }

    float CheckAngle(Transform first, Transform second)
    {
        return Vector3.Angle(first.localPosition - first.eulerAngles, second.localPosition - second.eulerAngles);
    }

    public void animateBubbleUpScale()
    {
        if (particleSystemYellowBubble != null)
        {
            particleSystemYellowBubble.Emit(5);

            particleSystemYellowBubble.transform.eulerAngles = new Vector3(90, particleSystemYellowBubble.transform.eulerAngles.y, particleSystemYellowBubble.transform.eulerAngles.z);
        }

        StartCoroutine(WaitWithBuubleUpAnimation());
    }

    IEnumerator WaitWithBuubleUpAnimation()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();

        // The 1 ms wall-clock check is nearly always still unmet on the first pass and met by the
        // next frame, so the stretch flag is set about one frame after the call.
        while (stopwatch.ElapsedMilliseconds < 1)
        {
            yield return null;
        }

        stopwatch.Stop();
        if (!playUpScaleAnimation)
        {
            playUpScaleAnimation = true;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {

    }

    void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.tag.Equals("Podloga")) {
            // Leaving the ground with shootUp set marks the bubble as flying immediately, without
            // waiting for the 1.5-unit height check, and consumes the flag.
            if(shootUp == true)
            {
                isFlying = true;
                shootUp = false;
            }
        }
    }

    void FixedUpdate () {
        // The stretch runs only while no squash is active. A squash that starts mid-stretch takes
        // over and, when it ends, clears both flags.
        if(playUpScaleAnimation && !playScaleAnimation)
        {
        
            float wholeDuration = 0.3f;
            float deltaDuration = 0.15f;

            // Inside FixedUpdate, Time.deltaTime returns the fixed step. At the default 0.02 s
            // this gives 15 steps: about 7 steps of x·0.98 and y·1.02, then the reverse. The
            // result is not exactly 1, so the final snap to unit scale is needed.
            if (playUpScaleAnimationElapsed < wholeDuration)
            {
                playUpScaleAnimationElapsed += Time.deltaTime;

                if (playUpScaleAnimationElapsed < wholeDuration / 2)
                {
                    Vector3 newScale = new Vector3(transform.localScale.x * 0.98f, transform.localScale.y * 1.02f, 1);
                    transform.localScale = newScale;
                }
                else
                {
                    Vector3 newScale = new Vector3(transform.localScale.x * 1.02f, transform.localScale.y * 0.98f, 1);
                    transform.localScale = newScale;
                }
            }
            else
            {
                playUpScaleAnimationElapsed = 0;
                playUpScaleAnimation = false;
                if (!playScaleAnimation)
                {
                    resetBubbleScale();
                }
            }
        }
        if(playScaleAnimation) {



                bool dd = false;
                float wholeDuration = 0.2f;

                float deltaDuration = 0.15f;

                // With a 0.02 s step the squash lasts about 10 steps. Example: magnitude 3 is
                // under 5, so total is 50 and each step adds 0.06 to x and subtracts 0.06 from y,
                // then reverses for the second half. Magnitude 9 uses total 90, giving 0.1 per
                // step.
                if (playScaleAnimationElapsed < wholeDuration)
                {
                    playScaleAnimationElapsed += Time.deltaTime;

                    float total = 90;

                    if (lastCollisionMagnitude < 5)
                    {
                        total = 50;

                        if (lastCollisionMagnitude < 2)
                        {
                            // The floor is written back into the field, so even a tiny impact
                            // changes scale by 2/50 = 0.04 per step.
                            lastCollisionMagnitude = 2;
                        }
                    }
                    else
                    {
                        total = 90;
                    }

                    if (playScaleAnimationElapsed < wholeDuration / 2)
                    {
                        // Clamping keeps each axis within 0.4–1.5. Example: magnitude 90 gives a
                        // delta of 1, so y drops to the 0.4 floor on the first step.
                        float x = Mathf.Clamp(transform.localScale.x * 1f + lastCollisionMagnitude / total, 0.4f, 1.5f);
                        float y = Mathf.Clamp(transform.localScale.y * 1f - lastCollisionMagnitude / total, 0.4f, 1.5f);


                        Vector3 newScale = new Vector3(x, y, 1);
                        transform.localScale = newScale;
                    }
                    else
                    {


                        float x = Mathf.Clamp(transform.localScale.x * 1f - lastCollisionMagnitude / total, 0.4f, 1.5f);
                        float y = Mathf.Clamp(transform.localScale.y * 1f + lastCollisionMagnitude / total, 0.4f, 1.5f);


                        Vector3 newScale = new Vector3(x, y, 1);
                        transform.localScale = newScale;
                    }

                }
                else
                {
                    // Both flags and timers are cleared, so a stretch that was waiting behind this
                    // squash is dropped rather than played afterwards.
                    playUpScaleAnimationElapsed = 0;
                    playScaleAnimationElapsed = 0;
                    playScaleAnimation = false;
                    playUpScaleAnimation = false;
                    resetBubbleScale();
                }
        }
    }

    /// <summary>
    /// Restores unit scale (1, 1, 1), not whatever scale the object had before an animation began.
    /// </summary>
    public void resetBubbleScale()
    {

        Vector3 newScale = new Vector3(1, 1, 1);
        transform.localScale = newScale;
    }
}
