// Job 28: the stargazers scene plays its sequence and ends by loading the game.
using UnityEngine;
using Xunit;

public class StargazersTests : SceneTest
{
	[Fact]
	public void BubblePopsBigBubbleHitsTheBallErrorInfoPopsThenS1Loads ()
	{
		// Load also runs the scene's first frame, so the Find calls below can see its objects.
		Load ("stargazers_scene");
		GameObject hubble = GameObject.Find ("Hubble"), big = GameObject.Find ("BigBubble");
		GameObject info = GameObject.Find ("RebootInfoGroup"), stars = GameObject.Find ("StarsConstelations");
		SpriteRenderer background = GameObject.Find ("Background").GetComponent<SpriteRenderer> ();
		// These waits use UntilRealTime because the scene's delays count wall time. A step fails
		// only once its seconds have passed both on the wall clock and in frames at 60 per second.
		UntilRealTime (() => hubble.transform.localScale.x > 1, 5, "the ball's bubble pops up");
		UntilRealTime (() => big.rigidbody2D.velocity.y > 0, 4, "the big bubble is shot");
		UntilRealTime (() => hubble.rigidbody2D.velocity.y > 1, 2, "the big bubble hits the ball");
		Assert.Equal (1, hubble.rigidbody2D.gravityScale);
		UntilRealTime (() => info.transform.localScale.x > 0.6f, 6, "the error info pops");
		Assert.False (stars.activeSelf);
		// Printed matches any captured output line that contains the text, so the level load is
		// detected through its log line.
		UntilRealTime (() => Printed ("LoadLevel: s1"), 5, "the game loads");
		Assert.True (background.color.g < 1, "the background turns red");
		Assert.Empty (Host.errors);
	}
}
