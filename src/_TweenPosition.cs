/*
 * Moves the object through a list of waypoints one segment at a time. Tween sets up the first
 * segment and the callbacks. Update evaluates that segment's per-axis curves each frame and blends
 * the two end points axis by axis. At each segment end it steps currentWaypoint by tweenDirection,
 * fires onReachWaypoint, or fires onTweenComplete and stops past the last point. Each segment
 * lasts totalDuration times its entry in durations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
internal class TweenCurve
{
	public AnimationCurve x = AnimationCurve.Linear(0, 0, 1, 1);
	public AnimationCurve y = AnimationCurve.Linear(0, 0, 1, 1);
	public AnimationCurve z = AnimationCurve.Linear(0, 0, 1, 1);
}

[System.Serializable]
public class TweenPointReached : UnityEvent<int>
{
}

[System.Serializable]
public class TweenComplete : UnityEvent
{
}

public class _TweenPosition : MonoBehaviour
{
	[SerializeField] TweenCurve[] tweenCurves;

	[SerializeField] List<Vector3> waypoints;

	/// <summary>
	/// Each entry is a fraction of totalDuration, so the whole path takes totalDuration times the
	/// sum of the fractions used.
	/// </summary>
	[Range(0.0f, 1.0f)]
	[SerializeField] List<float> durations;

	[SerializeField] float totalDuration;

	[Header("Property Booleans")]
	[SerializeField] bool deactiveOnEnd;
	[SerializeField] bool useLocalPosition;
	[SerializeField] bool setCurrentPositionAsStart;

	[Header("Events")]
	[SerializeField] TweenPointReached onReachWaypoint;
	[SerializeField] TweenComplete onTweenComplete;

	int durationIndex = 0;

	float startTime;
	float singlePointDuration;

	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 tempPosition;

	int currentWaypoint;
	/// <summary>
	/// 1 walks the waypoints forward and -1 walks them in reverse.
	/// </summary>
	int tweenDirection = 1;

	bool isTweening;

	/// <summary>
	/// Write-only; it sets the local or world position depending on useLocalPosition.
	/// </summary>
	Vector3 FinalPosition
	{
		set
		{
			if(useLocalPosition)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}


	void Update()
	{
		if(isTweening)
		{
			// Clamping elapsed time to the segment length lets the equality check below detect the
			// end; for example, a 0.5 s segment at 0.53 s gives factor 1.
			float lerpTime = Mathf.Min((Time.time - startTime), singlePointDuration);
			
			// The curve of the segment between the waypoint left and the one ahead: the lower of
			// the two, in either direction.
			int curve = tweenDirection > 0 ? currentWaypoint - 1 : currentWaypoint;
			float xFactor = tweenCurves[curve].x.Evaluate(lerpTime/singlePointDuration);
			
			float yFactor = tweenCurves[curve].y.Evaluate(lerpTime/singlePointDuration);
			
			float zFactor = tweenCurves[curve].z.Evaluate(lerpTime/singlePointDuration);
			
			FinalPosition = GetEvaluatedValue(startPosition, endPosition, xFactor, yFactor, zFactor);
			
			if(lerpTime == singlePointDuration)
			{
				
				FinalPosition = GetEvaluatedValue(startPosition, endPosition, xFactor, yFactor, zFactor);
				
				// The waypoint just reached becomes the next start, and currentWaypoint then moves
				// to the next target.
				startPosition = waypoints[currentWaypoint];
				currentWaypoint += tweenDirection;
				if(currentWaypoint < 0 || currentWaypoint >= waypoints.Count)
				{
					onTweenComplete.Invoke();
					isTweening = false;
					// With deactiveOnEnd set, the object is switched off once the callback has
					// run.
					gameObject.SetActive(!deactiveOnEnd);
				}
				else
				{
				
					onReachWaypoint.Invoke(currentWaypoint);
				
					startTime = Time.time;
					endPosition = waypoints[currentWaypoint];
					// durationIndex counts segments in travel order, so in reverse the first
					// fraction still applies to the first segment travelled; durations needs at
					// least as many entries as there are segments.
					++durationIndex;
				
					singlePointDuration = totalDuration * durations[durationIndex];
				}
			}
		}
	}

	Vector3 GetEvaluatedValue(Vector3 start, Vector3 end, float xFactor, float yFactor, float zFactor)
	{
		Vector3 currentPosition = Vector3.zero;
				
		currentPosition.x = GetEvaluatedValue(start.x, end.x, xFactor);
		currentPosition.y = GetEvaluatedValue(start.y, end.y, yFactor);
		currentPosition.z = GetEvaluatedValue(start.z, end.z, zFactor);
		
		return currentPosition;
	}

	float GetEvaluatedValue(float start, float end, float factor)
	{
		// Linear blend per axis; start 2, end 6, factor 0.25 gives 3. Curve values outside 0..1
		// overshoot the end points.
		return ((start * (1f- factor)) + (end * (factor)));
	}

	public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, System.Action<int> onReachPoint, System.Action onComplete)
	{
		// The last tween's listeners go, so a repeated tween fires only its own callbacks.
		onReachWaypoint.RemoveAllListeners();
		// Clears the previous listeners here as well.
		onTweenComplete.RemoveAllListeners();
		if(onReachPoint != null)
			onReachWaypoint.AddListener((point) => onReachPoint(point));
		if(onComplete != null)
			onTweenComplete.AddListener(() => onComplete());

		durationIndex = 0;
		waypoints = pointsToTravel;
		tweenDirection = reverse ? -1 : 1;
		// Starts at either end of the list; at least two waypoints are needed, because the next
		// one is read right away.
		currentWaypoint = tweenDirection == 1 ? 0 : waypoints.Count - 1;
		totalDuration = duration;
		singlePointDuration = totalDuration * durations[durationIndex];
		startPosition = waypoints[currentWaypoint];

		currentWaypoint += tweenDirection;
		
		endPosition = waypoints[currentWaypoint];
		// Snaps to the first point at once, so the first frame does not jump.
		FinalPosition = startPosition;
		startTime = Time.time;
		isTweening = true;
	}

	public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, System.Action<int> onPointReach)
	{
		Tween(pointsToTravel, reverse, duration, onPointReach, null);
	}

	public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, System.Action onComplete)
	{
		Tween(pointsToTravel, reverse, duration, null, onComplete);
	}

	public void Tween(bool reverse, float duration, System.Action onComplete = null)
	{
		// Reuses the stored waypoints.
		Tween(waypoints, reverse, duration, null, onComplete);
	}

	public void Tween(bool reverse)
	{
		// Reuses both the stored waypoints and totalDuration.
		Tween(waypoints, reverse, totalDuration, null, null);
	}
} // class
