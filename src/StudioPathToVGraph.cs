/*
 * Builds per-axis velocity-over-lifetime curves so particles travel along wayPoints.
 * UpdateParticleSystem sums the segment lengths and sets lifetime to that length over travelSpeed.
 * Its step curves hold each segment's unit direction for a share of life proportional to the
 * segment's length. travelSpeed is applied as the curve multiplier. StartFollowingPath only stores
 * the path; FollowTransform keeps this object on a target and shows its first child for a set
 * time.
 */
using UnityEngine;
using System.Collections;

public class StudioPathToVGraph : Studio.StudioSingletonScene<StudioPathToVGraph>
{
	[SerializeField] AnimationCurve x;
	[SerializeField] AnimationCurve y;
	[SerializeField] AnimationCurve z;
	
	[SerializeField] float travelSpeed= 1;
	[SerializeField] float timeTaken = 1;
	
	[SerializeField] float totalDisctance = 9;
	public Vector3 maxVal = Vector3.one;
	

	[SerializeField] Vector3[] wayPoints = new Vector3[0];
	
	[SerializeField] GameObject setActive;
	
	[SerializeField] float xScale;
	
	[SerializeField] float yScale;
	
	[SerializeField] float zScale;
	
	Keyframe[] kx, ky, kz;
	
	public ParticleSystem[] particleSys;
	
	int Dir(float n)
	{
		// Sign of n: -1, 0 or 1.
		return n < 0 ? -1 : n > 0 ? 1 : 0;
	}
	
	public void StartFollowingPath(Vector3[] path, Transform t, float sec)
	{
		wayPoints = path;
	}
	
	IEnumerator FollowTransform(Transform t, float sec)
	{
		// Needs at least one child, otherwise GetChild(0) throws.
		transform.GetChild(0).gameObject.SetActive(true);
		while(t != null && sec > 0)
		{
			transform.position = t.position;
			sec = sec - Time.deltaTime;
			yield return null;
		}
		
		transform.GetChild(0).gameObject.SetActive(false);
	}
	
	public void UpdateParticleSystem()
	{
		// Key 0 plus two keys per segment, so n waypoints give 2n-1 keys; for example, 3 waypoints
		// give 5. An empty array gives length -1 and throws.
		kx = new Keyframe[(wayPoints.Length * 2) - 1];
		ky = new Keyframe[(wayPoints.Length * 2) - 1];
		kz = new Keyframe[(wayPoints.Length * 2) - 1];
		
		// calculate total distance
		totalDisctance = 0;
		for(int i =1; i < wayPoints.Length; ++i)
		{
			totalDisctance += Vector3.Distance(wayPoints[i - 1], wayPoints[i]);
		}
		
		
		
		
		
		// calculate time
		timeTaken = totalDisctance/travelSpeed;
												
		
		kx[0].value = 0;kz[0].value = 0;ky[0].value = 0;
		
		kx[0].time = 0;ky[0].time = 0;kz[0].time = 0;
		
		for(int i =1; i < wayPoints.Length; ++i)
		{			
			
			// calculate value
			int currentKeyIndex = (i * 2) - 1 ;
			// Segment i uses keys 2i-1 and 2i. The first starts float.Epsilon after the previous
			// key, giving a near-instant step, and the second holds the same value for
			// distance/total of the lifetime. For (0,0,0),(3,0,0),(3,4,0) the total is 7, and x is
			// 0@0, 1@ε, 1@3/7, 0@3/7+ε, 0@≈1.
			Vector3 direction = (wayPoints[i]) - wayPoints[i - 1];
			float distance = direction.magnitude;
			direction.Normalize();
			kx[currentKeyIndex].value = direction.x;
			kx[currentKeyIndex].time = kx[currentKeyIndex - 1].time + float.Epsilon;
			kx[currentKeyIndex + 1].value = kx[currentKeyIndex].value;
			kx[currentKeyIndex + 1].time = kx[currentKeyIndex].time + distance/totalDisctance;
			
			// maxVal keeps the larger of its current value and the component, and it is never
			// reset here.
			maxVal.x = Mathf.Max(maxVal.x, kx[currentKeyIndex].value);
			
			
			ky[currentKeyIndex].value = direction.y;
			ky[currentKeyIndex].time = ky[currentKeyIndex - 1].time + float.Epsilon;
			ky[currentKeyIndex + 1].value = ky[currentKeyIndex].value;
			ky[currentKeyIndex + 1].time = ky[currentKeyIndex].time + distance/totalDisctance;
			
			maxVal.y = Mathf.Max(maxVal.y, ky[currentKeyIndex].value);
		
			kz[currentKeyIndex].value = direction.z;
			kz[currentKeyIndex].time = kz[currentKeyIndex - 1].time + float.Epsilon;
			kz[currentKeyIndex + 1].value = kz[currentKeyIndex].value;
			kz[currentKeyIndex + 1].time = kz[currentKeyIndex].time + distance/totalDisctance;
			maxVal.z = Mathf.Max(maxVal.z, kz[currentKeyIndex].value);
			
		}
		
		x.keys = kx;
		y.keys = ky;
		z.keys = kz;
		
		for(int i =0; i < particleSys.Length; ++i)
		{
			// Lifetime equals the travel time, so the curves' 0..1 time span covers the whole
			// path.
			particleSys[i].startLifetime = timeTaken;
			// The velocity MinMaxCurves are structs, so edited copies are assigned back below.
			var vel = particleSys[i].velocityOverLifetime;
			
			var  datax = vel.x;
			var  datay = vel.y;
			var  dataz = vel.z;
			
			datax.curve = x;
			// The curves hold unit direction components, so this multiplier sets the speed to
			// travelSpeed.
			datax.curveMultiplier = travelSpeed;
			datay.curve = y;
			datay.curveMultiplier = travelSpeed;			
			dataz.curve = z;
			dataz.curveMultiplier = travelSpeed;
			
			vel.x = datax;
			vel.y = datay;
			vel.z = dataz;
		}
	}
}
