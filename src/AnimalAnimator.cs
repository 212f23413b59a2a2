/*
 * Sets the "Show" bool on this object's Animator, skipping the call when the Animator is missing
 * or inactive in the hierarchy.
 */
using UnityEngine;

public class AnimalAnimator : MonoBehaviour
{
	public Animals me;

	private Animator anim;

	private void Awake()
	{
		this.anim = base.GetComponent<Animator>();
	}

	public void StartAnim()
	{
		this.SetVal(true);
	}

	public void StopAnim()
	{
		this.SetVal(false);
	}

	private void SetVal(bool val)
	{
		if (this == null || this.anim == null || this.anim.gameObject == null)
		{
			return;
		}
		if (!this.anim.gameObject.activeInHierarchy)
		{
			return;
		}
		// Rebind initializes the Animator before the parameter is set.
		if (!this.anim.isInitialized)
		{
			this.anim.Rebind();
		}
		this.anim.SetBool("Show", val);
	}
}
