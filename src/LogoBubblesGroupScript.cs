/*
 * Sorts the six logo bubbles by their bubbleOrder, compares their current colours with three fixed
 * colour sequences and picks one of four game modes. Each set*Mode method passes 1 to exactly one
 * of the four GameControllerScript save calls and 0 to the other three, so one mode flag is set
 * per call. setLevelParams returns true when a special sequence matched and false when it fell
 * back to normal mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogoBubblesGroupScript : MonoBehaviour
{

	/// <summary>
	/// The initial capacity of 6 does not limit the count, but setLevelParams reads indexes 0 to 5,
	/// so the list needs at least six transforms, each with a LogoBubbleScript.
	/// </summary>
	public List<Transform> bubblesVisible = new List<Transform>(6);

    /// <summary>
    /// Sort comparison, ascending by bubbleOrder: bubbles with orders 3 and 1 end up with the
    /// order-1 bubble first.
    /// </summary>
    private static int CompareBubblesByOrder(Transform x, Transform y)
    {
        return (x.GetComponent<LogoBubbleScript>().bubbleOrder.CompareTo(y.GetComponent<LogoBubbleScript>().bubbleOrder));
    }

    public bool setLevelParams() {
		// Sorting happens in place, so the list stays in bubble order after this call.
		bubblesVisible.Sort(CompareBubblesByOrder);
		Debug.Log("0 : color "+bubblesVisible[0].GetComponent<LogoBubbleScript>().currentColor);

		// Blue, red, yellow, green, yellow, red selects the scale-up (grow) mode.
		if (bubblesVisible[0].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[1].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[2].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.YELLOW &&
		    bubblesVisible[3].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.GREEN &&
		    bubblesVisible[4].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.YELLOW &&
		    bubblesVisible[5].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED)
		{
			Debug.Log("setHubbleGrowMode()");
			setHubbleGrowMode();
			return true;
		}

		// All six red selects slow motion. The three sequences differ, so at most one of them can
		// match.
		if (bubblesVisible[0].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[1].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[2].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[3].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[4].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED &&
		    bubblesVisible[5].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED)
		{
			Debug.Log("setSlowMotionMode()");
			setSlowMotionMode();
			return true;
		}

		// Five blue followed by red selects nyan cat mode.
		if (bubblesVisible[0].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[1].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[2].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[3].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[4].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.BLUE &&
		    bubblesVisible[5].GetComponent<LogoBubbleScript>().currentColor==LogoBubbleScript.RED)
		{
			Debug.Log("setNyanCatMode()");
			setNyanCatMode();
			return true;
		}

		// Any other colour combination, including partial matches, resets to normal mode and
		// reports false.
		Debug.Log("setNormalMode()");
		setNormalMode();
		return false;
	}

	/// <summary>
	/// Static, so callers can set a mode without a bubble group instance.
	/// </summary>
	public static void setSlowMotionMode() {
		GameControllerScript.saveScaleUpMode(0);
		GameControllerScript.saveNyanCatMode (0);
		GameControllerScript.saveSlowMotionMode(1);
		GameControllerScript.saveNormalMode (0);
	}

	public static void setNyanCatMode() {
		GameControllerScript.saveScaleUpMode(0);
		GameControllerScript.saveNyanCatMode (1);
		GameControllerScript.saveSlowMotionMode(0);
		GameControllerScript.saveNormalMode (0);
	}

	public static void setHubbleGrowMode() {
		GameControllerScript.saveScaleUpMode(1);
		GameControllerScript.saveNyanCatMode (0);
		GameControllerScript.saveSlowMotionMode(0);
		GameControllerScript.saveNormalMode (0);
	}

	public static void setNormalMode() {
		GameControllerScript.saveScaleUpMode(0);
		GameControllerScript.saveNyanCatMode (0);
		GameControllerScript.saveSlowMotionMode(0);
		GameControllerScript.saveNormalMode (1);
	}


	public void highlight(GameObject gameObjectBubble) {
	}
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
