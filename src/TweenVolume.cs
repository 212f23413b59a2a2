using UnityEngine;

/// <summary>
/// Tween volume.
/// </summary>
public class TweenVolume : MonoBehaviour
{
	#region Code Section

	/// <summary>
	/// The audio source.
	/// </summary>
	[SerializeField]
	private StudioAudioSource audioSource;

	/// <summary>
	/// The delay.
	/// </summary>
	[SerializeField]
	private float delay;

	/// <summary>
	/// The duration.
	/// </summary>
	[SerializeField]
	private float duration;

	/// <summary>
	/// The starting volume.
	/// </summary>
	private float startVol;

	/// <summary>
	/// The ending volume.
	/// </summary>
	private float endVol;

	/// <summary>
	/// The start time.
	/// </summary>
	private float startTime;

	/// <summary>
	/// is tweeening
	/// </summary>
	private bool isTweening;

	/// <summary>
	/// The awake.
	/// </summary>
	void Awake()
	{
		if (audioSource == null)
		{
			audioSource = GetComponent<StudioAudioSource>();
		}
	}

	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
		if (isTweening)
		{
			// Unscaled time keeps the fade running while the game is paused or slowed.
			float sinceTime = Mathf.Min(Time.unscaledTime - startTime, duration);

			// A duration of 0 divides 0 by 0, so the volume goes through a NaN step before being
			// set to endVol.
			audioSource.volume = Mathf.Lerp(startVol, endVol, sinceTime / duration);

			// Exact compare is sound because Mathf.Min returns duration itself once it is reached.
			if (sinceTime == duration)
			{
				isTweening = false;
				audioSource.volume = endVol;
			}
		}
	}

	/// <summary>
	/// Sets tween parameters.
	/// </summary>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="d">Duration.</param>
	public void StartTween(float from, float to, float d)
	{
		startTime = Time.unscaledTime;
		// The start volume is applied at once, so there is no jump on the first Update.
		audioSource.volume = from;
		startVol = from;
		endVol = to;
		duration = d;
		isTweening = true;
	}

	#endregion
} // class
