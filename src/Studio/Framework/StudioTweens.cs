using System;
using UnityEngine;

/// <summary>
/// Shared by the game's show and close tweens: Show activates the object and tweens it in, Close
/// tweens it out, CloseDisable also deactivates it. They run in real time, so a popup that stops
/// game time still opens and closes.
/// </summary>
public abstract class StudioShowTween : MonoBehaviour
{
    public float duration = 0.3f;

    protected float shown = 1f;
    int tweenId = -1;

    /// <summary>
    /// Draws the object at a point of the tween: 0 closed, 1 shown.
    /// </summary>
    protected abstract void Apply(float amount);

    public void Show()
    {
        Show(null);
    }

    public void Show(Action onComplete)
    {
        gameObject.SetActive(true);
        TweenTo(1f, onComplete);
    }

    public void Close()
    {
        Close(null);
    }

    public void Close(Action onComplete)
    {
        TweenTo(0f, onComplete);
    }

    public void CloseDisable()
    {
        Close(() => gameObject.SetActive(false));
    }

    /// <summary>
    /// Whether a finished close also deactivates the object, as CloseDisable does.
    /// </summary>
    protected virtual bool DisableWhenClosed
    {
        get { return false; }
    }

    void TweenTo(float target, Action onComplete)
    {
        LeanTween.cancel(tweenId);
        // A show starts from nothing unless a close was still under way.
        float from = target > 0f && shown >= 1f ? 0f : shown;
        Apply(from);
        tweenId = LeanTween.value(gameObject, value => { shown = value; Apply(value); }, from, target, duration)
            .setUseEstimatedTime(true)
            .setOnComplete(() =>
            {
                if (target <= 0f && DisableWhenClosed)
                {
                    gameObject.SetActive(false);
                }
                if (onComplete != null)
                {
                    onComplete();
                }
            }).id;
    }
}

/// <summary>
/// A UI panel that grows in and shrinks out; activated again after a close, it grows in by itself.
/// </summary>
public class TweenMe : StudioShowTween
{
    public enum ShowEffect
    {
        Scale0to1
    }

    public ShowEffect effect = ShowEffect.Scale0to1;

    void OnEnable()
    {
        if (shown <= 0f)
        {
            Show();
        }
    }

    protected override void Apply(float amount)
    {
        transform.localScale = Vector3.one * amount;
    }
}

/// <summary>
/// A sprite (not UI) that grows in and shrinks out.
/// </summary>
public class TweenMeNonUI : StudioShowTween
{
    protected override void Apply(float amount)
    {
        transform.localScale = Vector3.one * amount;
    }
}

/// <summary>
/// A popup plane that slides up into the place the scene gave it and back down off the screen,
/// where it is inactive. It starts closed.
/// </summary>
public class PlaneTweener : StudioShowTween
{
    Vector3 shownPosition;
    bool placed;

    protected override bool DisableWhenClosed
    {
        get { return true; }
    }

    void Awake()
    {
        shown = 0f;
        Apply(0f);
    }

    protected override void Apply(float amount)
    {
        if (!placed)
        {
            placed = true;
            shownPosition = transform.localPosition;
        }
        transform.localPosition = shownPosition + Vector3.down * (Screen.height * 2f * (1f - amount));
    }
}

/// <summary>
/// Grows the object from nothing to its size once.
/// </summary>
public class TweenScale : MonoBehaviour
{
    public float duration = 0.3f;

    public void StartTween()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, duration).setUseEstimatedTime(true);
    }
}
