/*
 * Plays a start scene. It waits half a second, cross-fades the good sprite out and the evil sprite
 * in, waits another half second, and then loads the main menu. On Facebook builds, Start first
 * sets the canvas aspect ratio and, for versions that are not full, creates AppNext banner and
 * interstitial ads. WaitWithAnimation and Update hand control to each other through startFade, and
 * tFade carries the fade's progress between frames.
 */
using System.Collections;
using UnityEngine;
using System.Diagnostics;
using Stopwatch = System.Diagnostics.Stopwatch;

public class FBStartSceneScript : MonoBehaviour {

  public GameObject hamsterGood;
  public GameObject hamsterEvil;
  /// <summary>
  /// Fade progress from 0 to 1, used directly as the Lerp factor.
  /// </summary>
  private float tFade;
  private bool startFade;
  private float fadeInDuration = 0.4f;
  /// <summary>
  /// Sets how long the cross-fade lasts. At 60 fps each frame adds about 0.0167/1.5 ≈ 0.011 to
  /// tFade, so the fade takes about 90 frames.
  /// </summary>
  private float fadeOutDuration = 1.5f;
  Color whiteColor = new Color(1, 1, 1, 1f);
  Color transparentColor = new Color(1, 1, 1, 0);
  
  void Awake ()
  {
  }

  public static void DisableNavUI()
  {
    if (Application.platform != RuntimePlatform.Android)
    {
      return;
    }
  }

  // Use this for initialization
  void Start () 
  {
    if (GameSettingsScript.isFB)
    {
      // Sets a 16:9 frame of 1280 by 720.
      FB.Canvas.SetAspectRatio(1280, 720, null); // change the frame dimensions

      if (!GameControllerScript.isFullVersion())
      {
        AppNext.createTopBannerAd();
        AppNext.createInterstitialAd();
      }

      string function_resize_unity =
        "resizeUnity = function() {" +
        "var width = window.innerWidth;" +
        "var height = window.innerHeight;" +
        "var marginX = width * 0.1;"+ //10%
        "var marginY = height *0.1;"+ //10%
        "var appHeight = (( window.innerHeight - marginY) / 500) * 500;"+
        "var appWidth = (appHeight *16) /10; "+
        "if(appWidth > window.innerWidth){"+
        "\tappWidth = (( window.innerWidth - marginX) / 800) * 800;"+
        "\tappHeight = (appWidth *10) /16; "+
        "}"+
        "var unity = UnityObject2.instances[0].getUnity();"+
        "var unityDiv = document.getElementById('unityPlayerEmbed');"+
        "unity.style.width = 1 + 'px';"+
        "unity.style.height = 1 + 'px';"+
        "}";

      string function_on_close_appnext = 
        "onCloseAppnext = function() {"+
        "var unity = UnityObject2.instances[0].getUnity();"+
        "var unityDiv = document.getElementById('unityPlayerEmbed');"+
        "unity.style.width = unityOrgWidth.replace('px', '')+'px';"+
        "unity.style.height = unityOrgHeight.replace('px', '')+'px';"+
        "}";

      string debug_html_output =
        "var unityOrg = UnityObject2.instances[0].getUnity();"+
        "var unityDiv = document.getElementById('unityPlayerEmbed');"+
        "var unityOrgHeight = unityOrg.style.height;"+
        "var unityOrgWidth = unityOrg.style.width;"+
        "var headerElement = document.createElement('div');"+
        "headerElement.textContent = ('unityOrg.style.width '+unityOrgWidth+" +
        "' unityOrg.style.height '+unityOrgHeight);" +
        "var body = document.getElementsByTagName('body')[0];"+
        "var insertionPoint = body.children[0]; "+
        "body.insertBefore(headerElement, insertionPoint);";
    }

    DisableNavUI();

    StartCoroutine("WaitWithAnimation");
  }


  IEnumerator WaitWithAnimation()
  {
    Stopwatch stopwatchEnd = new Stopwatch();
    stopwatchEnd.Start();
    // Real elapsed time is used, so the delay does not depend on timeScale.
    while(stopwatchEnd.ElapsedMilliseconds<500)
    {
      yield return null;
    }
    AppNext.hideAd();
    // Update checks this flag on later frames and starts the fade from there.
    startFade = true;
    stopwatchEnd.Stop();
  }


  // Update is called once per frame
  void Update () 
  {
    if (startFade)
    {
      if(tFade<1)
      {
        // transparentColor is white with zero alpha, so the evil sprite fades in while the good one
        // fades out, with no change in tint.
        Color evilColor = Color.Lerp (transparentColor, whiteColor, tFade);
        Color goodColor = Color.Lerp (whiteColor, transparentColor, tFade);
        hamsterEvil.GetComponent<SpriteRenderer>().color = evilColor;
        hamsterGood.GetComponent<SpriteRenderer>().color = goodColor;
      }
      
      // This check comes after the colour update, so the last frame that lerps uses a tFade just
      // below 1. Once tFade reaches 1, the sprites keep those last colours.
      if (tFade < 1)
      {
        tFade += Time.deltaTime / fadeOutDuration;
      }
      else
      {
        // Clearing the flag stops the fade branch from running again, so OpenTheGame starts only
        // once.
        startFade = false;
        AppNext.hideAd();
        StartCoroutine("OpenTheGame");
      }
    }
  }

  IEnumerator OpenTheGame()
  {
    Stopwatch stopwatchEnd = new Stopwatch();
    stopwatchEnd.Start();
    while(stopwatchEnd.ElapsedMilliseconds<500)
    {
      yield return null;
    }
    // The main menu loads half a second after the fade ends, measured in real time.
    Application.LoadLevel("main_menu");
    stopwatchEnd.Stop();
  }

}
