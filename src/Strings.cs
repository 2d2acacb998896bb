/*
 * Two static status texts, held as fields that any script can read or change.
 */
using UnityEngine;

public class Strings
{
	public static string LOADING_CLOCK_PLAY_BUTTON_CLICKED = "TELESCOPE STATUS : LAUNCHING HUBBLE ...";
	public static string LOADING_CLOCK_FULL_GAME_CLICKED = "TELESCOPE STATUS : CONNECTING WITH STORE ...";
}
