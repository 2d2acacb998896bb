/*
 * Static helpers keep achievement and secret-level flags in PlayerPrefs, one save method and one
 * query method per flag. The unlock savers only write their key. The other savers first add 5
 * progress to a named achievement on AchievementManager.i and then write their key. If
 * AchievementManager.i is null, those savers throw before the flag is stored. The query methods
 * read the key with a default of 0, so a flag that was never saved reports false. Nothing here
 * calls PlayerPrefs.Save, so Unity writes the values through its normal flush.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {	
	
	/// <summary>
	/// These IDs are public static fields, not const, so other code can reassign them at runtime.
	/// </summary>
	public static string HS_NORMAL_MODE_ID 			= "YOUR_LEADERBOARD_ID_NORMAL_MODE";
	public static string HS_INFINTE_TW_MODE_ID  	= "YOUR_LEADERBOARD_ID_INFINITE_TW_MODE";
	public static string HS_NO_PODLOGA_ID 			= "YOUR_LEADERBOARD_ID_NO_PODLOGA";
	public static string HS_YELLOW_RIDER_ID 		= "YOUR_LEADERBOARD_ID_YELLOW_RIDER";
	public static string A_SL_NYAN_CAT_HIGH_ID		= "YOUR_ACHIEVEMENT_ID_SL_NYAN_CAT_HIGH";
	public static string A_SL_NYAN_CAT_LONG_ID		= "YOUR_ACHIEVEMENT_ID_SL_NYAN_CAT_LONG";
	public static string A_SL_BALOON_ID				= "YOUR_ACHIEVEMENT_ID_SL_BALOON";
	public static string A_SL_INFNITE_TW_ID			= "YOUR_ACHIEVEMENT_ID_SL_INFINITE_TW";
	public static string A_SL_YELLOW_RIDER_ID		= "YOUR_ACHIEVEMENT_ID_SL_YELLOW_RIDER";
	public static string A_SL_NO_PODLOGA_ID		    = "YOUR_ACHIEVEMENT_ID_SL_NO_PODLOGA";
	public static string A_SG_CASSIOPEIA_ID			= "YOUR_ACHIEVEMENT_ID_SG_CASSIOPEIA";
	public static string A_SG_URSA_MAJOR_ID			= "YOUR_ACHIEVEMENT_ID_SG_URSA_MAJOR";
	public static string A_SG_ORION_ID				= "YOUR_ACHIEVEMENT_ID_SG_ORION";
	public static string A_SG_GEMINI_ID				= "YOUR_ACHIEVEMENT_ID_SG_GEMINI";
	
	/// <summary>
	/// The stored int is the flag: 0 clears it and any other value sets it.
	/// </summary>
	public static void saveSecretLevelNyanCatUnlocked ( int full ) {
		PlayerPrefs.SetInt("ach_secret_level_nyancat_unlocked", full);						
		
		PlayerPrefs.SetInt("ach_secret_level_nyancat_unlocked", full);
	}
	
	public static bool wasSecretLevelNyanCatUnlocked () {
		// Any non-zero value reads as true. Saving 2 reports unlocked, and saving 0 later reports
		// locked again.
		if (PlayerPrefs.GetInt("ach_secret_level_nyancat_unlocked", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Progress is added on every call, whatever the value of full. Two calls add 5 twice, 10 in
	/// all, even if full is 0.
	/// </summary>
	public static void saveSecretLevelNyacCatHeightPassed ( int full) {
		AchievementManager.i.AddProgressToAchievement("Secret Level - Nyan Cat High", 5);
		
		PlayerPrefs.SetInt("ach_secret_level_nyancat_height_passed", full);
	}
	
	public static bool wasSecretLevelNyanCatHeightPassed () {
		if (PlayerPrefs.GetInt("ach_secret_level_nyancat_height_passed", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void saveSecretLevelNyacCatLongtPassed ( int full) {
		AchievementManager.i.AddProgressToAchievement("Secret Level - Nyan Cat Long", 5);
		
		PlayerPrefs.SetInt("ach_secret_level_nyancat_long_passed", full);
	}
	
	public static bool wasSecretLevelNyanCatLongPassed () {
		if (PlayerPrefs.GetInt("ach_secret_level_nyancat_long_passed", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// An unlock only records the flag and reports no achievement progress.
	/// </summary>
	public static void saveSecretLevelTimeWarpUnlocked ( int full ) {
		PlayerPrefs.SetInt("ach_secret_level_timewarp_unlocked", full);							
	}
	
	public static bool wasSecretLevelTimeWarpUnlocked () {
		// A missing key reads as 0 here, so the level counts as locked until a non-zero value is
		// saved.
		if (PlayerPrefs.GetInt("ach_secret_level_timewarp_unlocked", 0) == 0 ) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// The achievement is named by its display string, so the text must match the name
	/// AchievementManager uses.
	/// </summary>
	public static void saveSecretLevelTimeWarpPassed (int full) {
		AchievementManager.i.AddProgressToAchievement("Secret Level - Infinite Time Warp", 5);
		
		PlayerPrefs.SetInt("ach_secret_level_timewarp_passed", full);
	}
	
	public static bool wasSecretLevelTimeWarpPassed () {
		if (PlayerPrefs.GetInt("ach_secret_level_timewarp_passed", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Like the other unlock savers, this one writes only PlayerPrefs.
	/// </summary>
	public static void saveSecretLevelBaloonUnlocked ( int full ) {
		PlayerPrefs.SetInt("ach_secret_level_baloon_unlocked", full);		
	}
	public static bool wasSecretLevelBaloonUnlocked () {
		if (PlayerPrefs.GetInt("ach_secret_level_baloon_unlocked", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Progress comes before the write, so an exception in AchievementManager leaves the passed
	/// flag unsaved.
	/// </summary>
	public static void saveSecretLevelBaloonPassed (int full){
		AchievementManager.i.AddProgressToAchievement("Secret Level - Baloon", 5);
		
		PlayerPrefs.SetInt("ach_secret_level_baloon_passed", full);
	}
	
	public static bool wasSecretLevelBaloonPassed(){
		if (PlayerPrefs.GetInt("ach_secret_level_baloon_passed", 0) == 0) {
			return false;
		} else {
			return true;
		}
	} 
	
	/// <summary>
	/// Each of the four stargazers savers adds 5 progress to its own constellation achievement and
	/// stores its own key.
	/// </summary>
	public static void saveStargazersCassiopeia (int full) {		
		AchievementManager.i.AddProgressToAchievement("Stargazers : Cassiopeia", 5);
		
		PlayerPrefs.SetInt("ach_stargazers_cassiopeia", full);
	}
	
	public static bool wasStargazersCassiopeia () {
		if (PlayerPrefs.GetInt("ach_stargazers_cassiopeia", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void saveStargazersUrsaMajor (int full) {
		AchievementManager.i.AddProgressToAchievement("Stargazers : Ursa Major", 5);
		
		PlayerPrefs.SetInt("ach_stargazers_ursamajor", full);		
	}
	
	public static bool wasStargazersUrsaMajor () {
		if (PlayerPrefs.GetInt("ach_stargazers_ursamajor", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void saveStargazersOrion (int full) {
		AchievementManager.i.AddProgressToAchievement("Stargazers : Orion", 5);
		
		PlayerPrefs.SetInt("ach_stargazers_orion", full);
	}
	
	/// <summary>
	/// Only 0 or a missing key reports false.
	/// </summary>
	public static bool wasStargazersOrion () {
		if (PlayerPrefs.GetInt("ach_stargazers_orion", 0) == 0) {
			return false;
		} else {
			return true;
		}	
	}
	
	public static void saveStargazersGemini (int full) {
		AchievementManager.i.AddProgressToAchievement("Stargazers : Gemini", 5);

		PlayerPrefs.SetInt("ach_stargazers_gemini", full);	
	}
	
	public static bool wasStargazersGemini () {
		if (PlayerPrefs.GetInt("ach_stargazers_gemini", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// The combo savers follow the same pattern: progress first, then the flag.
	/// </summary>
	public static void saveGoldBubbleJumper(int full) {

		AchievementManager.i.AddProgressToAchievement("Gold Bubble Combo", 5);

		PlayerPrefs.SetInt("ach_gold_bubble_jumper", full);
	}

	public static bool wasGoldBubbleJumper () {
		if (PlayerPrefs.GetInt("ach_gold_bubble_jumper", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Each call adds progress again, so callers that repeat this call build up extra progress.
	/// </summary>
	public static void saveBubbleComboJumper(int full) {
		
		AchievementManager.i.AddProgressToAchievement("Bubble Jumper Combo", 5);
		
		PlayerPrefs.SetInt("ach_bubble_combo_jumper", full);
	}
	

	
	/// <summary>
	/// The result turns true once any non-zero value has been saved for this key.
	/// </summary>
	public static bool wasBubbleComboJumper () {
		if (PlayerPrefs.GetInt("ach_bubble_combo_jumper", 0) == 0) {
			return false;
		} else {
			return true;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
