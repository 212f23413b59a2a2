/*
 * Flies a list of tweened objects from a start point to an end point, one after another.
 * ShowEffect replaces the finish listener and starts the coroutine. The coroutine starts one tween
 * every min_delay seconds. Each tween that reaches the end spawns the particle effect and raises
 * onFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Studio;
using UnityEngine.Events;


public class BonusBubbleEffect : MonoBehaviour
{
    [SerializeField] private float min_delay;
    [SerializeField] private Transform startPosition;
    [SerializeField] private Transform endPosition;
    [SerializeField] private List<_TweenPosition> tweeners;
    [SerializeField] private float duration;
    [SerializeField] private GameObject particleEffect;
    [SerializeField] private UnityEvent onFinish;

    public void ShowEffect(System.Action callback = null)
    {
        // The last effect's callback goes, so an earlier callback does not run on later effects.
        onFinish.RemoveAllListeners();
        if (callback != null) {
            onFinish.AddListener (() => {
                callback ();
            });
        }
        StartCoroutine(IShowEffect());
    }
    

    IEnumerator IShowEffect()
    {
        WaitForSeconds wfs = new WaitForSeconds(min_delay);

        List<Vector3> positionList = new List<Vector3>();
        positionList.Add(startPosition.position);
        positionList.Add(endPosition.position);


        // Shortens each tween so the staggered starts still end near the total duration. For
        // example, duration 2, three tweeners and min_delay 0.2 give 1.4 s per tween, so the last
        // one, started at 0.4 s, lands at 1.8 s.
        float newDuration = duration - (tweeners.Count * min_delay);

        foreach (_TweenPosition tp in tweeners)
        {
            tp.gameObject.SetActive(true);
            tp.Tween(positionList, false, newDuration, OnFinishTween);
            yield return wfs;
        }

        // Reached right after the last tween has started and waited min_delay, not when the tweens
        // land.
        GameplayController.Instance.SetCompletePlusBubbleEffect(true);
    }

    void OnFinishTween()
    {
        Instantiate(particleEffect, endPosition.position, Quaternion.identity);
        // OnFinishTween is handed to every tween, so a callback given to ShowEffect runs once per
        // arriving tweener, not once per effect.
        onFinish.Invoke();
    }
   
}
