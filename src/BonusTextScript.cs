using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Diagnostics;

public class BonusTextScript : MonoBehaviour {

	private TextMesh bonusText;
	private bool isShowing;
	
	/// <summary>
	/// Milliseconds of real time, measured by Stopwatch.
	/// </summary>
	private static int DISPLAY_TIME = 2000;
	// type of bonus messages to show
	public static int MESSAGE_YELLOW_RIDER = 1;
	public static int MESSAGE_JUMP_DISTANCE = 2;
	public static int MESSAGE_JUMP_HEIGHT = 3;
	public static int MESSAGE_NO_PODLOGA = 4;
	
	public static int NO_PODLOGA_MIN_TRESHOLD = 3;
	public static int JUMP_DISTANCE_MIN_TRESHOLD = 25;
	public static int JUMP_HEIGHT_MIN_TRESHOLD = 7;
	
	// message prefix
	private static string YELLOW_RIDER_PREFIX = "GOLD BUBBLE COMBO: ";
	private static string JUMP_DISTANCE_PREFIX = "JUMP DISTANCE: ";
	private static string JUMP_HEIGHT_PREFIX = "SO HIGH: ";
	private static string NO_PODLOGA_PREFIX = "BUBBLE COMBO: ";
	
	private ParticleSystem particleSystemBonus;
	private ParticleSystem particleSystemBonusHs;
	
	void Start () {
		bonusText = GameObject.Find("BonusText").GetComponent<TextMesh>();
		particleSystemBonus = GameObject.Find("CFXM_SmokeExplosionBonus").GetComponent<ParticleSystem>();
		particleSystemBonusHs = GameObject.Find("CFXM_Text_HS").GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	// here we show a new message regardles if the existing message is playing or not. do not use this method if youre not sure
	public void displayWithInterrupt(int messageType, int numberToDisplay){
		// Clearing isShowing lets display pass its guard even while a message is up. display then
		// stops the running DisplayAndLock.
		isShowing = false;
		display(messageType, numberToDisplay);
	}
	
	/// <summary>
	/// Shows only when the value is a new best and no message is on screen. Otherwise nothing
	/// appears, though achievements are still checked.
	/// </summary>
	public void display(int messageType, int numberToDisplay){
		// first check if its a HS and if its not already playing a message. otherwise dont call the bonus messages
		if (isHighScoreOrAchievement(messageType, numberToDisplay) && !isShowing){
			// dont allow to playe the old message that has been inicialize. it ruins the syncronization of the message
			StopCoroutine("DisplayAndLock");
			
			particleSystemBonus.Play();
			particleSystemBonusHs.Play();
			tweenIn();
			isShowing = true;
			// Prefixes already end in a space, so the text reads e.g. "SO HIGH:  12" with two
			// spaces.
			bonusText.text = getMessagePrefix(messageType, numberToDisplay) + " " + numberToDisplay;
			StartCoroutine("DisplayAndLock");
		}
	}
	
	/// <summary>
	/// Besides the best check, this saves achievements at fixed values: gold bubble at 2, bubble
	/// combo at 15. Nyan Cat distance 80 and height 35 count only in Nyan Cat mode. These saves do
	/// not depend on the result, and unknown types return false.
	/// </summary>
	private bool isHighScoreOrAchievement(int messageType, int numberToDisplay){
		// save the achievements while at it
		if (messageType == MESSAGE_YELLOW_RIDER){
			bool isHs = GameControllerScript.isYellowRiderHS(numberToDisplay);
			if (numberToDisplay >= 2 && !Achievements.wasGoldBubbleJumper()){
				// they keep it throughout the sessions const
				Achievements.saveGoldBubbleJumper(1);
			}
			return isHs;
		} else if (messageType == MESSAGE_JUMP_DISTANCE){
			bool isHs = GameControllerScript.isJumpDistanceHS(numberToDisplay);
			if (numberToDisplay >= 80 && !Achievements.wasSecretLevelNyanCatLongPassed() && GameControllerScript.isNyanCatMode()){
				// they keep it throughout the sessions const
				Achievements.saveSecretLevelNyacCatLongtPassed(1);
			}
			return isHs;
		} else if (messageType == MESSAGE_JUMP_HEIGHT){
			bool isHs = GameControllerScript.isJumpHeightHS(numberToDisplay);
			if (numberToDisplay >= 35 && !Achievements.wasSecretLevelNyanCatHeightPassed() && GameControllerScript.isNyanCatMode()){
				// they keep it throughout the sessions const
				Achievements.saveSecretLevelNyacCatHeightPassed(1);
			}
			return isHs;	
		} else if (messageType == MESSAGE_NO_PODLOGA){
			bool isHs = GameControllerScript.isNoPodlogaHS(numberToDisplay);
			if (numberToDisplay >= 15 && !Achievements.wasBubbleComboJumper()){
				// they keep it throughout the sessions const
				Achievements.saveBubbleComboJumper(1);
			}
			return isHs;	
		}
		return false;
	}
	
	private string getMessagePrefix(int messageType, int numberToDisplay){
		if (messageType == MESSAGE_YELLOW_RIDER){
			return getYellowRiderMessage(numberToDisplay);
		} else if (messageType == MESSAGE_JUMP_DISTANCE){
			return getJumpDistanceMessage(numberToDisplay);
		} else if (messageType == MESSAGE_JUMP_HEIGHT){
			return getJumpHeightMessage(numberToDisplay);
		} else if (messageType == MESSAGE_NO_PODLOGA){
			return getNoPodlogaMessage(numberToDisplay);
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The prefix getters ignore numberToDisplay, so each type always gets the same fixed prefix.
	/// </summary>
	private string getJumpHeightMessage(int numberToDisplay){
		return JUMP_HEIGHT_PREFIX;
	}
	
	private string getJumpDistanceMessage(int numberToDisplay){
		return JUMP_DISTANCE_PREFIX;
	}
	
	private string getYellowRiderMessage(int numberToDisplay){
		return YELLOW_RIDER_PREFIX;
	}
	
	private string getNoPodlogaMessage(int numberToDisplay){
		return NO_PODLOGA_PREFIX;
	}
	
	public void resetDisplayer(){
		animatePopOutComplete();
	}
	
	/// <summary>
	/// Waits DISPLAY_TIME ms of real time, unaffected by Time.timeScale, then pops the text out.
	/// </summary>
	IEnumerator DisplayAndLock(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < DISPLAY_TIME) { 
			yield return null; 
		}
		
		resetDisplayer();
		
		stopWatch.Stop();
	}

	void tweenIn(){
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(0.085714285f, 0.085714285f, 0.085714285f));
		parms.Ease(EaseType.EaseOutBounce);
		parms.Delay(0.1f);
		
		HOTween.To(bonusText.transform, 0.4f, parms);
	}
	
	/// <summary>
	/// isShowing is cleared only when this 0.2 s shrink completes, so display stays blocked until
	/// then.
	/// </summary>
	public void animatePopOutComplete(){
		
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(0f, 0f, 0f));
		parms.Ease(EaseType.EaseOutBounce);
		
		parms.OnComplete(resetBonusText);
		
		HOTween.To(bonusText.transform, 0.2f, parms);
	}
	
	void resetBonusText(){
		bonusText.text = string.Empty;
		isShowing = false;
	}
}
