using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Items start transparent and fade in, move along a curve, then optionally fade out and destroy
/// themselves.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class MoveMeManipulated : MonoBehaviour {
	public Transform destination; //destination
	public float travelTime; //time to travel to 'destination'
	public float delay; //delay time before departing
	public GameObject toSpawn;

	CanvasGroup cg; //canvasGroup of this gameObject (for fading in/out)
	AudioSource audioSource; //optional audioSource on this gameObject
	public Vector3 manipulate; //how much to manipulate on z axis 
	public bool autoShow; //should call Show() when OnEnable is called?
	float showTime = 0.4f; //time taken to fade in
	float closeTime = 0.3f; //time taken to fade out
	public bool destroyOnReach = true; 

	void Awake () {
		cg = GetComponent<CanvasGroup> ();
		audioSource = GetComponent<AudioSource> ();
	}

	void OnEnable () {
		if (autoShow) {
			Show ();
		}
	}

	public void Show(Action onComplete = null) {
		gameObject.SetActive (true); //activates this gameObject
		if (cg != null) {
			cg.alpha = 0;
		}
		LeanTween.value (gameObject, (val) => {
			cg.alpha = val;
		}, 0, 1, showTime).
		setOnComplete (() => {
			// The path is built after the fade-in, so it starts wherever the object sits then. The
			// offset point bends the curve before it ends on the destination.
			LTBezierPath lTPath = new LTBezierPath(new Vector3[] {
				transform.position,
				destination.position,
				destination.position + manipulate,
				destination.position
				});
			LeanTween.move(gameObject, lTPath, travelTime).
			setOnComplete(()=>{
				if(audioSource != null) {
					audioSource.Play();
				}
				if(toSpawn != null) {
					GameObject go = Instantiate(toSpawn, transform.position, Quaternion.identity) as GameObject;
					go.AddComponent<Studio.SelfDestroy>().life = 3;
				}
				if(destroyOnReach) {
					LeanTween.value (gameObject, (val) => {
						cg.alpha = val;
					}, 1, 0, closeTime).
					setOnComplete(()=>{
						// The object may already be destroyed when the fade-out ends.
						if(this != null) {
							Destroy(gameObject);
						}
					});
				}
				// Runs on arrival, before any fade-out finishes.
				if(onComplete != null) {onComplete();}
			});
		}).setDelay(delay);
	}

	/// <summary>
	/// Cancelling stops any pending callbacks. Re-enabling with autoShow restarts the whole
	/// sequence.
	/// </summary>
	void OnDisable () {
		LeanTween.cancel (gameObject);
	}
}
