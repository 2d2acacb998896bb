/*
 * Builds JavaScript snippets and runs them in the hosting web page with Application.ExternalEval
 * to place AppNext ads around the Unity player. createInterstitialAd loads the ad script, parks
 * its holder off-screen, adds a background div once, and registers onCloseAppnext.
 * showInterstitialAd shrinks the player to 1 px and moves the holder on-screen. Closing the ad
 * restores the player and sends callRestartGameAfterTheAd to the 'Ads' object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AppNext : MonoBehaviour {

	private static string adId1 = "YOUR_APPNEXT_AD_ID";
	
	/// <summary>
	/// Static, so the background div is inserted only on the first createInterstitialAd call while
	/// the app runs.
	/// </summary>
	private static bool bgCached;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		
		if (!GameControllerScript.isFullVersion()){
		}
		 
	}
	
	public static void createTopBannerAd(){
		// Saves the player's original width and height as unityOrgWidth and unityOrgHeight, then
		// inserts a 760 by 72 px iframe before the first child of the body, above everything else.
		string alertText = "var unityOrg = UnityObject2.instances[0].getUnity();var unityDiv = document.getElementById('unityPlayerEmbed');var unityOrgHeight = unityOrg.style.height;var unityOrgWidth = unityOrg.style.width;" +
			"ifrm = document.createElement('IFRAME');" +
			"ifrm.setAttribute('src', '//admin.appnext.com/htmlBar/index.html?id=" + adId1 + "'); " +
			"ifrm.setAttribute('align', 'center'); " +
			"ifrm.setAttribute('marginwidth', '0'); " +
			"ifrm.setAttribute('marginheight', '0'); " +
			"ifrm.setAttribute('hspace', '0'); " +
			"ifrm.setAttribute('vspace', '0'); " +
			"ifrm.style.border = 'solid '+1+'px'; " +
			"ifrm.style.float = 'center'; " +
			"ifrm.style.scrolling = 'no'; " +
			"ifrm.style.width = 760+'px'; " +
			"ifrm.style.height = 72+'px'; " +
			"var body = document.getElementsByTagName('body')[0];" +
			"var insertionPoint = body.children[0]; " +
			"body.insertBefore(ifrm, insertionPoint);";

		Application.ExternalEval(alertText);
	}
	
	public static void minimizeUnity(){
		// Uses the page variables bg, unityOrgWidth and unityOrgHeight, which only the scripts
		// from createInterstitialAd and createTopBannerAd declare, so those must have run first.
		string alertText = "var unity = UnityObject2.instances[0].getUnity();" +
				"var unityDiv = document.getElementById('unityPlayerEmbed');" +
				"unity.style.width = 1 + 'px';" +
				"unity.style.height = 1 + 'px';" +
				"var appNextHolder = document.getElementById('appnext_ad_holder');" +
				"appNextHolder.style.left = '50%';" +
			
				"bg.style.width = unityOrgWidth.replace('px', '')+'px';" +
				"bg.style.height = unityOrgHeight.replace('px', '')+'px';";
		
		Application.ExternalEval(alertText);
	}
	
	public static void registerMaximizeUnity(){
		// Only defines onCloseAppnext; the page calls it when the ad closes, restoring the saved
		// size, hiding the holder and bg again, and messaging the 'Ads' game object.
		string alertText = "onCloseAppnext = function() {var unity = UnityObject2.instances[0].getUnity();" +
				"var unityDiv = document.getElementById('unityPlayerEmbed');" +
				"unity.style.width = unityOrgWidth.replace('px', '')+'px';" +
				"unity.style.height = unityOrgHeight.replace('px', '')+'px';" +
				"appNextHolder.style.left = '-50%';" +
			
				"bg.style.width = 1 + 'px';" +
				"bg.style.height =  1 + 'px';" +
				"unity.SendMessage('Ads', 'callRestartGameAfterTheAd', '');}";
		
		Application.ExternalEval(alertText);
	}
	
	public static void hideAd(){
		string alertText = "var appNextHolder = document.getElementById('appnext_ad_holder'); if(appNextHolder != null) { appNextHolder.style.left = '-50%'; }";
		Application.ExternalEval(alertText);
	}
	
	public static void createInterstitialAd(){
		// After the ad script loads, a 500 ms timeout moves the holder to left -50%, so the ad
		// stays hidden until showInterstitialAd moves it to 50%.
		string alertText = "var _sa = _sa || [];" +
			"_sa.push(['initialize', '" + adId1 + "']); \t\t" +
			"_sa.push(['displayAd']); \t" +
			"var sa = document.createElement('script'); \t\t" +
			"sa.type = 'text/javascript'; \t" +
			"sa.async = true; \t" +
			"sa.onload = sa.onreadystatechange = function () { setTimeout(function () {" +
			"var appNextHolder = document.getElementById('appnext_ad_holder'); if(appNextHolder != null) { appNextHolder.style.left = '-50%'; }" +
			"}, 500);" +
			"};\t\t" +
			"sa.src = '//admin.appnext.com/an.js'; \tvar s = document.getElementsByTagName('script')[0]; \t\ts.parentNode.insertBefore(sa, s); ";
		
		string jsOne = string.Empty;
		if (!bgCached){
			bgCached = true;
			jsOne = "var bg = document.createElement('div');" +
				"bg.style.backgroundImage = 'url(http://studio.example/img/header.png)';" +
				"bg.style.backgroundSize = '100% 100%';" + 
				"bg.style.position = 'absolute';" +
				"bg.style.height = 1+'px';" +
				"bg.style.width = 1+'px';" +
				"var body = document.getElementsByTagName('body')[0];" +
				"var insertionPoint = body.children[1]; " +
				"body.insertBefore(bg, insertionPoint);";
		}

		Application.ExternalEval(alertText + jsOne);
		
		// Re-registered on each call so onCloseAppnext is defined before showInterstitialAd
		// displays the ad.
		registerMaximizeUnity();
	}
	
	public static void showInterstitialAd(){
		minimizeUnity();
	}
}
