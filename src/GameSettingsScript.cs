using UnityEngine;

public class GameSettingsScript : MonoBehaviour
{
		public static bool touchMode;
		public static bool demoMode;
		public static bool isKG = true;
		public static bool isIOS;
		public static bool isFB;
		public static string linkPlayStore = "https://play.google.com/store/apps/details?id=com.syvetor.game.hubblebubbles";
		public static string linkAppStore = "https://itunes.apple.com/us/app/hubble-bubbles/id878197113";
		public static string linkFacebook = "https://apps.facebook.com/hubble-bubbles/";
		public static string linkYoutubeGameplay = "http://www.youtube.com/watch?v=mmOWuhl3hZs";






	

		void Start ()
		{
				#if UNITY_IPHONE	
				
		isIOS = true;
		isKG = true;
		#elif UNITY_ANDROID	
		isIOS = false;
		isKG = true;
		#endif

		}

		void Update ()
		{

		}
}
