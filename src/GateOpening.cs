/*
 * Runs a timed gate-opening sequence from Start. After OPEN_TIME seconds it spawns the light,
 * after LIGHT_MAGIC_TIME more it enables the Animator and plays the unlock sound, and after
 * another OPEN_TIME it spawns the child prefab, 5.2 seconds in all.
 */
using UnityEngine;
using System.Collections;

public class GateOpening : MonoBehaviour {

	public PrefabSpawner lightSpawner;
	public PrefabSpawner childSpawner;
    public StudioAudioSource unlock;
    public StudioAudioSource opening;

	public const float LIGHT_MAGIC_TIME = 1.2f;
	public const float OPEN_TIME = 2f;

	Animator anim;

	void Start()
	{
        anim = GetComponent<Animator>();
        // The Animator stays off until the light phase is over.
        anim.enabled = false;

        StartCoroutine(Animating());
	}

	IEnumerator Animating()
	{
		yield return new WaitForSeconds(OPEN_TIME);

		lightSpawner.Spawn();

		yield return new WaitForSeconds(LIGHT_MAGIC_TIME);

        GetComponent<Animator>().enabled = true;

        unlock.Play();

        yield return new WaitForSeconds(OPEN_TIME);

		childSpawner.Spawn();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
