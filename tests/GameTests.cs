// The game scene s1: its jobs from launch to records, driven as typed input.
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GameTests : SceneTest
{
	readonly ITestOutputHelper log;

	public GameTests (ITestOutputHelper log) { this.log = log; GameScratchUi.Register (); }

	[Fact]
	public void Smoke ()
	{
		LogoBubblesGroupScript.setNormalMode ();
		Load ("s1");
		Transform ball = GameObject.Find ("Hubble").transform;
		for (int i = 0; i < 20; i++) {
			Host.Run (0.5f);
			log.WriteLine (Time.time + " ball " + ball.position + " v " + ball.rigidbody2D.velocity + " w " + ball.rigidbody2D.angularVelocity + " cam " + Camera.main.transform.position + " size " + Camera.main.orthographicSize + " | " + string.Join (" | ", Driver.Lines ()));
		}
		foreach (var e in Host.errors) log.WriteLine (e.ToString ());
		foreach (var e in Host.printed) if (!e.Contains ("playScale")) log.WriteLine (e);
	}
}
