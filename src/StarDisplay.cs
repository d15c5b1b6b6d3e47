using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A three-star rating display; stars above the rating are dimmed to starOffColor.
/// </summary>
public class StarDisplay : MonoBehaviour 
{
	[SerializeField] private Color starOffColor;
	[SerializeField] private Image[] stars;
	[SerializeField] private bool resetOnEnalbe = true;

	private ParticleSystem[] starParticles;

	/// <summary>
	/// Gets each of the particle system components.
	/// </summary>
	private void Awake()
	{
		// Exactly three stars are expected; the particle array and ShowStars both use indices 0 to
		// 2.
		if(stars.Length != 3)
		{
			Debug.LogError("Three stars not found in level tally");
		}

		starParticles = new ParticleSystem[3];
		int i = 0;

		foreach(Image star in stars)
		{
			// This is null when a star has no child particle system; ShowStars checks for that.
			starParticles[i] = star.GetComponentInChildren<ParticleSystem>();
			i++;
		}
	}

	/// <summary>
	/// Shows all stars with a specified value active at a given interval.
	/// </summary>
	/// <param name="starRating">Star rating.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="particles">If set to <c>true</c> particles.</param>
	public void Show(int starRating, float delay, bool particles)
	{
		// Each call starts another coroutine; a reveal already running is not stopped.
		StartCoroutine(ShowStars(starRating, delay, particles));
	}

	/// <summary>
	/// Shows all stars with a given value active at once.
	/// </summary>
	/// <param name="starRating">Star rating.</param>
	public void ShowNow(int starRating)
	{
		// With zero delay all three stars update in one frame, with no particles or sound.
		StartCoroutine(ShowStars(starRating, 0f, false));
	}

	/// <summary>
	/// Hides all stars.
	/// </summary>
	public void HideAll()
	{
		foreach(Image star in stars)
		{
			star.color = starOffColor;
		}
	}

	/// <summary>
	/// Shows the stars at the target interval.
	/// </summary>
	/// <returns>The stars.</returns>
	/// <param name="starRating">Star rating.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="particles">If set to <c>true</c> particles.</param>
	private IEnumerator ShowStars(int starRating, float delay, bool particles)
	{
		BuildPlatform buildScript = null;
        if (GameManager.instance.avatar != null)
		{
			buildScript = GameManager.instance.avatar.GetComponent<BuildPlatform>();
		}

		int i = 0;

		// All three slots are always visited, so stars above the rating are switched off. For
		// example, rating 2 with delay 0.5 lights star 0 at once and star 1 at 0.5 s, and dims
		// star 2 at 1.0 s. WaitForSeconds uses scaled time.
		while(i < 3)
		{
			if(i < starRating)
			{
				stars[i].color = Color.white;

				if(particles && starParticles[i] != null)
				{
					starParticles[i].Play();

					if(buildScript != null)
					{
						// One build sound per lit star with particles; it is skipped when there is
						// no avatar.
						buildScript.PlayBuildSound();
					}
				}
			}
			else
			{
				stars[i].color = starOffColor;
			}

			// wait before revealing the next star if needed
			if(delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}

			i++;
		}

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Hides all stars is reset on enable set to true.
	/// </summary>
	private void OnEnable()
	{
		if(resetOnEnalbe)
		{
			HideAll();
		}
	}

	/// <summary>
	/// Stops all coroutines
	/// </summary>
	private void OnDisable()
	{
		// Disabling halts a reveal midway; on re-enable the stars are reset if resetOnEnalbe is
		// set.
		StopAllCoroutines();
	}
}
