/*
 * Animates a UI item that pops up, waits, flies to a destination and then runs an award callback.
 * Show chains LeanTween steps on this GameObject: fade in, grow to maxSize, show the child
 * particle effect, wait, then shrink and move to destination. A separate fade-out tween runs in
 * parallel and destroys the object when autoDestroy is set. Disabling cancels every tween on the
 * object, so a flight that hasn't finished never awards.
 */
using UnityEngine;
using Studio;
using TMPro;

[RequireComponent(typeof(CanvasGroup))]
public class MoveMe : MonoBehaviour
{
    public Transform destination;


    public LeanTweenType moveType = LeanTweenType.linear;
    [SerializeField]
    float maxSize = 150f, minSize = 40f;

    GameObject particleEffect;

    public float delay = 0;
    public float travelTime;
    public bool autoDestroy = true;


    public TextMeshProUGUI counter;

    public GameObject toSpawn;

    CanvasGroup cg;

    float showTime = 0.5f;

    public bool autoShow = false;

    System.Action toAward;
    void Awake()
    {
        cg = GetComponent<CanvasGroup>();

        // The first child must exist and is used as the particle effect, hidden until the item
        // finishes growing.
        particleEffect = transform.GetChild(0).gameObject;

        particleEffect.SetActive(false);

        transform.localScale = Vector3.one * minSize;
    }
    private void OnEnable()
    {
        if (autoShow)
        {
            Show(0);
        }
    }
    public void Show(int count, System.Action award =null,bool unscaledTime = false)
    {
        gameObject.SetActive(true);
        //alpha 0;
        toAward = award;
        if (counter != null)
        {
            // A count of 1 shows no number.
            counter.text = count == 1 ? string.Empty : count.ToString();
        }

        if (autoDestroy)
            cg.alpha = 0;

        LeanTween.value(gameObject, val =>
        {
            if (autoDestroy)
                cg.alpha = val;
        }, 0, 1, showTime).setUseEstimatedTime(unscaledTime);

        // delay is increased by showTime so the flight starts after the fade-in; the field keeps
        // this increase, so each Show call adds to it again.
        delay += showTime;

        LeanTween.scale(gameObject, Vector3.one * maxSize, 0.3f).setOnComplete(() =>
        {
            particleEffect.SetActive(true);
            LeanTween.delayedCall(this.gameObject, delay, () =>
            {
                //initial delay before movng ahead

                LeanTween.scale(this.gameObject, Vector3.one * minSize, travelTime).setUseEstimatedTime(unscaledTime);
                // destination.position is read when the flight starts, not when Show is called.
                LeanTween.move(this.gameObject, destination.position, travelTime).setOnComplete(() =>
                 {
                     AwardNow();

                     if (toSpawn != null)
                     {
                         GameObject cur = Instantiate(toSpawn, transform.position, Quaternion.identity);
                         // The spawned object destroys itself after 3 seconds through SelfDestroy.
                         cur.AddComponent<SelfDestroy>().life = 3f;
                     }


                 }).setEase(moveType).setUseEstimatedTime(unscaledTime);
            }).setUseEstimatedTime(unscaledTime);
        }).setUseEstimatedTime(unscaledTime);

        // Scheduled independently of the chain: with delay 0 and travelTime 1, delay becomes 0.5,
        // arrival is at 0.3 + 0.5 + 1 = 1.8 s, and the fade runs from 0.5 + 2.05 = 2.55 s to 2.95
        // s before destruction.
        LeanTween.value(gameObject, val =>
        {
            if (autoDestroy)
                cg.alpha = val;
        }, 1, 0, travelTime * 0.4f).setDelay(delay + travelTime * 2.05f).setOnComplete(() =>
        {
            if (autoDestroy)
                Destroy(gameObject);
        }).setUseEstimatedTime(unscaledTime);
    }

    void AwardNow()
    {
        if (toAward != null)
        {
            toAward();
            // Cleared after invoking, so the award runs at most once per Show.
            toAward = null;
        }
    }
    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }


}
