/*
 * Keeps the attached ParticleSystem moving while Time.timeScale is 0 by stepping it by unscaled
 * frame time, after restarting it once in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UnscaledParticleSystem : MonoBehaviour
{

	private ParticleSystem ps;

	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
		if (Time.timeScale == 0 && Application.isPlaying)
		{
			ps.Simulate(0f, true, true);
		}
	}

	void Update()
	{
		if (Time.timeScale == 0 && Application.isPlaying)
		{
			ps.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}

}
