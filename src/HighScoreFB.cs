/*
 * Holds one leaderboard entry and draws it as two boxes, rank and name then score, inside a GUI
 * group placed at the given rectangle.
 */
using UnityEngine;

[System.Serializable]
public class HighScoreFB
{
	public string Name;
	public int Score;
	
	public void OnGUI(Rect position, GUIStyle GUIStyleHighScore, int counter)
	{
		GUIStyle CurrentStyle = GUIStyleHighScore;
		GUI.BeginGroup(position);
		GUI.backgroundColor = new Color(1f,1f,1f,0.1f);
		// Coordinates are relative to the group, so x 130 means 130 pixels in from the row's left
		// edge.
		GUI.Box(new Rect(130, 0,position.width, position.height), counter + ". " + Name, GUIStyleHighScore);
		GUI.Box(new Rect(position.width - 220, 0,position.height, position.height), Score.ToString(), GUIStyleHighScore);
		GUI.EndGroup();
	}
}
