/*
 * Forwards an animation event's integer id to the onAnimationEnd handler, if one is set.
 */
using System;
using UnityEngine;

public class AnimationEventListener : MonoBehaviour
{
	public Action<int> onAnimationEnd;

	public void AnimationEvent(int id)
	{
		if (onAnimationEnd != null)
			onAnimationEnd(id);
	}
}
