/*
 * In Awake, sets the particle start lifetime by lerping from maxStartLifeTime to minStartLifeTime;
 * Mathf.Lerp clamps the factor to 0..1.
 */
using UnityEngine;

public class StreamController : MonoBehaviour
{
	[SerializeField] float maxStartLifeTime;
	
	[SerializeField] float minStartLifeTime;
	
	void Awake()
	{
		ParticleSystem startLifetime = GetComponent<ParticleSystem>();
		
		startLifetime.startLifetime = Mathf.Lerp(maxStartLifeTime, minStartLifeTime, Studio.StudioUILib.GetMyLerpResolution(false));
	}
	
}
