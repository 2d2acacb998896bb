/*
 * Shows one group of child star objects as a constellation ahead of the camera. The same children
 * are repositioned for each of four bands of camera x. Start fills a coordinate list per
 * constellation and collects the children. After that, Update moves the group to the camera's x
 * plus an offset the first time the camera is inside each band. loadConstellation then lays the
 * children out by index. In normal mode, passing fixed camera x values records each stargazer
 * achievement once. The tween pair scales a star up with a bounce and, on completion, back down.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ConstelationsScript : MonoBehaviour {

	/// <summary>
	/// One flag per constellation, so each layout is loaded at most once per scene.
	/// </summary>
	private bool orionLoaded = false;
	private bool ursaMajorLoaded = false;
	private bool casiopeiaLoaded = false;
	private bool geminiLoaded = false;
	public Camera camera;

	/// <summary>
	/// Children in hierarchy order. Index i here pairs with coordinate i in whichever list is
	/// loaded.
	/// </summary>
	private List<Transform> stars = new List<Transform>();
	private List<Vector3> orionStars = new List<Vector3>();
	private List<Vector3> ursaMajorStars = new List<Vector3>();
	private List<Vector3> casiopeiaStars = new List<Vector3>();
	private List<Vector3> geminiStars = new List<Vector3>();

	private float tweenScaleIn = 1.5f;
	private float tweenScaleOut = 0.5f;
	// Use this for initialization
	void Start () {
		// Local positions relative to the group. There are 15 for Orion, 7 for Ursa Major, 5 for
		// Cassiopeia and 11 for Gemini.
		orionStars.Add(new Vector3(4.8f, 1, 0));
		orionStars.Add(new Vector3(4.3f, 5.7f, 0));
		orionStars.Add(new Vector3(1.8f, 6, 0));
		orionStars.Add(new Vector3(3.1f, 3.4f, 0));
		orionStars.Add(new Vector3(6.3f, 3.8f, 0));
		orionStars.Add(new Vector3(0.5f, 7.3f, 0));
		orionStars.Add(new Vector3(6.6f, 6.6f, 0));
		orionStars.Add(new Vector3(3.4f, 6.8f, 0));
		orionStars.Add(new Vector3(6f, 7.1f, 0));
		orionStars.Add(new Vector3(2.2f, 0.7f, 0));
		orionStars.Add(new Vector3(6.7f, 4.2f, 0));
		orionStars.Add(new Vector3(6.7f, 5.2f, 0));
		orionStars.Add(new Vector3(6.8f, 5.8f, 0));
		orionStars.Add(new Vector3(3.7f, 3.7f, 0));
		orionStars.Add(new Vector3(2.5f, 3.1f, 0));

		ursaMajorStars.Add(new Vector3(2.4f, 4.5f, 0));
		ursaMajorStars.Add(new Vector3(5, 2.6f, 0));
		ursaMajorStars.Add(new Vector3(7.8f, 4.6f, 0));
		ursaMajorStars.Add(new Vector3(0.8f, 4.7f, 0));
		ursaMajorStars.Add(new Vector3(7.6f, 2.8f, 0));
		ursaMajorStars.Add(new Vector3(4.2f, 4.1f, 0));
		ursaMajorStars.Add(new Vector3(-0.9f, 4.2f, 0));

		casiopeiaStars.Add(new Vector3(-4.5f, 2.1f, 0));
		casiopeiaStars.Add(new Vector3(-2.9f, 0.4f, 0));
		casiopeiaStars.Add(new Vector3(-1.1f, 0.6f, 0));
		casiopeiaStars.Add(new Vector3(2.4f, 0.5f, 0));
		casiopeiaStars.Add(new Vector3(0.5f, -1, 0));

		geminiStars.Add(new Vector3(-2.4f, 4.8f, 0));
		geminiStars.Add(new Vector3(-4.3f ,8.8f, 0));
		geminiStars.Add(new Vector3(-1.6f, 10.6f, 0));
		geminiStars.Add(new Vector3(1.9f, 5.6f, 0));
		geminiStars.Add(new Vector3(-3.4f,2.3f, 0));
		geminiStars.Add(new Vector3(4, 4.1f, 0));
		geminiStars.Add(new Vector3(5.1f, 3.9f, 0));
		geminiStars.Add(new Vector3(-0.7f, 3.4f, 0));
		geminiStars.Add(new Vector3(7,4, 0));
		geminiStars.Add(new Vector3(2.1f, 0.5f, 0));
		geminiStars.Add(new Vector3(0.5f,1, 0));
		foreach(Transform child in transform)
		{
			stars.Add(child);
			if (child.renderer.enabled)
			{

			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each achievement is checked with its was call before saving, so it is saved only once
		// however many frames pass the threshold.
		if(GameControllerScript.isNormalMode())
		{
			if(camera.transform.position.x >= 50 && !Achievements.wasStargazersCassiopeia())
			{
				Achievements.saveStargazersCassiopeia(1);
				glowConstellation();
			}
			
			if(camera.transform.position.x >= 160 && !Achievements.wasStargazersUrsaMajor())
			{
				Achievements.saveStargazersUrsaMajor(1);
				glowConstellation();
			}
			
			if(camera.transform.position.x >= 260 && !Achievements.wasStargazersOrion())
			{
				Achievements.saveStargazersOrion(1);
				glowConstellation();
			}
			
			if(camera.transform.position.x >= 360 && !Achievements.wasStargazersGemini())
			{
				Achievements.saveStargazersGemini(1);
				glowConstellation();
			}
		}
		// Loads only when the camera is strictly inside the band, between 25 and 125. A frame that
		// jumps past the whole band skips this constellation.
		if(camera.transform.position.x > 25)
		{
			if(camera.transform.position.x < 125 && !casiopeiaLoaded)
			{
				// Placing the group 15 units ahead of the camera lets the stars appear before they
				// come into view.
				Vector3 newPos = new Vector3(camera.transform.position.x + 15, -1, 0);
				transform.position = newPos;
				casiopeiaLoaded = true;
				
				loadConstellation(casiopeiaStars);
			}
		}
		if(camera.transform.position.x > 125)
		{
			if(camera.transform.position.x < 225 && !ursaMajorLoaded)
			{
				Vector3 newPos = new Vector3(camera.transform.position.x + 10, -2, 0);
				transform.position = newPos;
				ursaMajorLoaded = true;
				
				loadConstellation(ursaMajorStars);
			}
		}
		if(camera.transform.position.x > 225)
		{
			if(camera.transform.position.x < 325 && !orionLoaded)
			{
				Vector3 newPos = new Vector3(camera.transform.position.x + 10, -4, 0);
				transform.position = newPos;
				orionLoaded = true;

				loadConstellation(orionStars);
			}
		}
		if(camera.transform.position.x > 325)
		{
			if(camera.transform.position.x < 425 && !geminiLoaded)
			{
				Vector3 newPos = new Vector3(camera.transform.position.x + 15, -4, 0);
				transform.position = newPos;
				geminiLoaded = true;
				
				loadConstellation(geminiStars);
			}
		}
	}
	
	/// <summary>
	/// Children beyond the list's length make the index throw ArgumentOutOfRangeException, which
	/// hides them. For example, with 15 children and Cassiopeia's 5 points, children 0–4 are shown
	/// and 5–14 are hidden.
	/// </summary>
	private void loadConstellation(List<Vector3> constellation)
	{
		int i = 0;
		foreach(Transform child in stars)
		{
			try
			{
				child.localPosition = constellation[i];
				child.renderer.enabled = true;
			}
			catch (System.ArgumentOutOfRangeException)
			{
				child.renderer.enabled = false;
			}
			i++;
		}
	}

	private void glowConstellation()
	{
		foreach(Transform child in stars)
		{
			
			try
			{
				if (child.renderer.enabled)
				{
				}
			}
			catch (System.ArgumentOutOfRangeException)
			{

			}
		}
	}

	private void tweenStar(Transform star)
	{
		// Scales the star to 1.5 over 0.5 s. The star is passed as the completion argument, so the
		// next step knows which star to shrink.
		TweenParms parms = new TweenParms().Prop("localScale", new Vector3(tweenScaleIn, tweenScaleIn, tweenScaleIn))
			.Ease(EaseType.EaseOutBounce)
				.OnComplete(animatePopOutComplete, star);
		
		HOTween.To(star, 0.5f, parms);
	}

	public void animatePopOutComplete(TweenEvent data)
	{
		TweenParms parms = new TweenParms().Prop("localScale", new Vector3(tweenScaleOut, tweenScaleOut, tweenScaleOut))
			.Ease(EaseType.EaseOutBounce);
		
		// parms[0] is the star given to OnComplete above. The cast depends on that pairing.
		HOTween.To((Transform)data.parms[0], 0.2f, parms);
		
	}
}
