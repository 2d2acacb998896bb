/*
 * Checks the start scene in real time: the good hamster fades below half alpha while the evil one
 * stays above half, and then main_menu opens.
 */
using UnityEngine;
using Xunit;

public class IntroTests : SceneTest
{
	[Fact]
	public void IntroFadesTheHamstersThenOpensTheMainMenu ()
	{
		Load ("start");
		SpriteRenderer good = GameObject.Find ("HamsterGood").GetComponent<SpriteRenderer> ();
		SpriteRenderer evil = GameObject.Find ("HamsterEvil").GetComponent<SpriteRenderer> ();
		UntilRealTime (() => good.color.a < 0.5f, 3, "the good hamster fades out");
		Assert.True (evil.color.a > 0.5f);
		UntilRealTime (() => Application.loadedLevelName == "main_menu", 3, "the main menu opens");
	}
}
