/*
 * Restores earlier store purchases when a release lands on "BtnRestoreIOS". Update reads mouse or
 * single-touch input only while loadingClockGroup is inactive. After a 300 ms real-time wait, the
 * coroutine subscribes two handlers to Soomla store events, shows the loading clock and asks
 * StoreController to restore transactions. The handlers then save the full version flag, update
 * the clock and unsubscribe both handlers.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Soomla;

public class RestoreIOSButtonScript : MonoBehaviour
{

    public Sprite spriteStateClicked;
    public Sprite spriteStateIdle;
    public GameControllerScript gameControllerScript;
    public RestartButtonScript restartButtonScript;
    public GameObject loadingClockGroup;
    public LoadingClockParentGroupScript loadingClockGroupScript;
    public Camera camera;

    // Use this for initialization
    void Start()
    {

    }

    private void Update()
    {
        // While the loading clock group is active, the button ignores all input.
        if (!loadingClockGroup.active)
        {
            if (!GameSettingsScript.touchMode)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    handleEventStarted(Input.mousePosition);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    handleEventEnded(Input.mousePosition);
                }
            }
            else
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        handleEventStarted(Input.GetTouch(0).position);
                    }
                }

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        handleEventEnded(Input.GetTouch(0).position);
                    }
                }
            }
        }
    }

    void handleEventStarted(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // Logs the name of every collider hit, not only this button's.
            UnityEngine.Debug.Log("Continue pressed " + hit.collider.name);
            if (hit.collider.name.Equals("BtnRestoreIOS"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
            }
        }
    }

    void handleEventEnded(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.name.Equals("BtnRestoreIOS"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
                if (GameControllerScript.isSoundOn())
                {
                    audio.Play();
                }
                StartCoroutine("PlaySoundAndGame");
            }
            else
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
            }
        }
        else
        {
            transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
        }
    }

    private IEnumerator PlaySoundAndGame()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < 300)
            yield return null;

        // Subscribed on each press; a store error, or a restore result on iOS, removes both
        // handlers.
        Soomla.Events.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        Soomla.Events.OnRestoreTransactions += onRestoreTransactions;

        loadingClockGroupScript.showLoadingClock(Strings.LOADING_CLOCK_FULL_GAME_CLICKED);

        // Results arrive later through the subscribed events, not from the return of this call.
        StoreController.RestoreTransactions();

        stopwatch.Stop();
    }

    public void onUnexpectedErrorInStore(string message)
    {
        // On a store error the full version flag is saved as 0 and the clock hidden, but only when
        // loadingClockGroup is set; unsubscribing happens either way.
        if (loadingClockGroup != null)
        {
            GameControllerScript.saveFullVersion(0);
            if (loadingClockGroupScript != null)
            {
                loadingClockGroupScript.hideLoadingClock();
            }
            UnityEngine.Debug.Log("SOOMLA BUTTON IAP BUY onUnexpectedErrorInStore");
        }
        Soomla.Events.OnRestoreTransactions -= onRestoreTransactions;
        Soomla.Events.OnUnexpectedErrorInStore -= onUnexpectedErrorInStore;
    }

    public void onRestoreTransactions(bool success)
    {
        // Only iOS acts on the result; elsewhere nothing is saved and both handlers stay
        // subscribed.
        if (GameSettingsScript.isIOS)
        {
            // Ownership comes from the inventory's "full_version" item, not from the success flag,
            // which is only logged.
            bool bought = StoreInventory.NonConsumableItemExists("full_version");
            UnityEngine.Debug.Log("SOOMLA IAP BUY onRestoreTransactions " + success + " item full_version bought: " + bought);
            if (bought)
            {
                GameControllerScript.saveFullVersion(1);
                if (loadingClockGroup != null)
                {
                    loadingClockGroupScript.showThankYouMessageThenClose(false);
                }
            }
            else
            {
                // A restore that finds no full version saves 0 and hides the clock, without a
                // thank-you message.
                GameControllerScript.saveFullVersion(0);
                if (loadingClockGroupScript != null)
                {
                    loadingClockGroupScript.hideLoadingClock();
                }
            }
            Soomla.Events.OnRestoreTransactions -= onRestoreTransactions;
            Soomla.Events.OnUnexpectedErrorInStore -= onUnexpectedErrorInStore;
        }
    }
}
