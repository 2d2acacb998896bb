// Placeholder until the scene is built.
using UnityEngine;

public static class StargazersScene
{
	public static void Build ()
	{
		Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");
	}
}
