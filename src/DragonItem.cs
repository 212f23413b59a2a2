/*
 * Shows one enemy that reacts to gameplay events through the IGameplayAnim callbacks. Each event
 * plays a matching animation and sound, on a Spine skeleton or on a sprite Animator depending on
 * SpriteAnim. Awake picks the animation-name and audio sets for the theme and hides the object.
 * Start sets how long the entrance move lasts. GameStarting then tweens the object from
 * startPosition to endPosition, shows it and starts the Entry animation. Going back to idle is
 * held off until that entrance finishes (isEntered), and after a hit the Spine Complete handler
 * returns the enemy to idle unless the hit was the killing one (isDead).
 */
using ScreenUtils;
using Spine.Unity;
using Studio;
using UnityEngine;

public class DragonItem : MonoBehaviour, IGameplayAnim
{
    /// <summary>
    /// Chooses the Animator path (true) or the Spine path (false) in every animation method, and in
    /// Start.
    /// </summary>
    public bool SpriteAnim;
    [SerializeField]
    Animator spriteAnimation;
    [SerializeField]
    SkeletonAnimation spineAnimation;
    /// <summary>
    /// Theme that selects the animation-name set and audio set in Awake, and the delays in
    /// HitAnimDelay and DieAnimDelay.
    /// </summary>
    public EnemyTheme me;
    /// <summary>
    /// Cached on the first Spine PlayAnim by SetAnimationState, which also attaches the Complete
    /// handler that OnDestroy later removes.
    /// </summary>
    Spine.AnimationState spineAnimationState;

    /// <summary>
    /// Applied in Awake only when nonzero; GameStarting always starts the move here, and
    /// DragTheBodyOut tweens back to it.
    /// </summary>
    public Vector3 startPosition = Vector3.zero;
    public Vector3 endPosition = Vector3.zero;
    /// <summary>
    /// Default that Start overwrites on both paths.
    /// </summary>
    private float totalMoveTime = 1.9f;
    private bool isHit;
    /// <summary>
    /// Set only when the entrance tween completes; until then PlayNormal does nothing, so an early
    /// hit cannot switch the enemy to idle in mid-entrance.
    /// </summary>
    private bool isEntered;
    /// <summary>
    /// Assigned at the end of BirdLandedCor, after any wait; while true, a finished Hit animation
    /// no longer returns the enemy to idle.
    /// </summary>
    bool isDead;
    float hitTime;
    private float hitDuration = 1f;
    /// <summary>
    /// Subtracted from the Spine Entry length so the move ends before the entry animation does; an
    /// entry of 2.9 s gives a 1.9 s move.
    /// </summary>
    private float error = 1f; // a little reduce for totalMoveTime
    StudioAudioSource audioSource;

    public float idleTimeScale;
    public float hitTimeScale;
    public float sadTimeScale;
    public float happyTimeScale;

    AnimName.EnemyAnimation enemyAnimation;
    BaseManager.SFXEnemy enemyAudio;

    /// <summary>
    /// Wait before reacting to a landed bird; every theme, including the default, yields 0 seconds.
    /// </summary>
    float HitAnimDelay
    {
        get
        {
            switch (me)
            {
                case EnemyTheme.Boss:
                    return 0.0f;
                case EnemyTheme.MiniBoss:
                    return 0.0f;
                case EnemyTheme.Minion_Third:
                    return 0.0f;
                case EnemyTheme.Minion_Second:
                    return 0.0f;
                case EnemyTheme.Minion_First:
                    return 0.0f;
                default:
                    return 0.0f;
            }
        }
    }

    /// <summary>
    /// 2 s for Boss and MiniBoss and 0 for the rest; BirdLandedCor waits half of it, and
    /// DragTheBodyOut adds 0.2 s to it for the tween length.
    /// </summary>
    float DieAnimDelay
    {
        get
        {
            switch (me)
            {
                case EnemyTheme.Boss:
                    return 2.0f;
                case EnemyTheme.MiniBoss:
                    return 2.0f;
                case EnemyTheme.Minion_Third:
                    return 0.0f;
                case EnemyTheme.Minion_Second:
                    return 0.0f;
                case EnemyTheme.Minion_First:
                    return 0.0f;
                default:
                    return 0.0f;
            }
        }
    }

    void Awake()
    {
        if (startPosition != Vector3.zero)
        {
            transform.localPosition = startPosition;
        }
        audioSource = GetComponent<StudioAudioSource>();
        // Hidden until the entrance tween's onStart activates it.
        gameObject.SetActive(false);

        if (me == EnemyTheme.Boss)
        {
            enemyAnimation = new AnimName.BossAnimation();
            enemyAudio = StudioSingletonSafe<BaseManager>.Instance.sfxBoss;
        }
        else if (me == EnemyTheme.MiniBoss)
        {
            enemyAnimation = new AnimName.MiniBossAnimation();
            enemyAudio = StudioSingletonSafe<BaseManager>.Instance.sfxMiniBoss;
        }
        else
        {
            enemyAnimation = new AnimName.MinionAnimation();
            enemyAudio = StudioSingletonSafe<BaseManager>.Instance.sfxMinions;
        }
    }

    void Start()
    {
        if (!SpriteAnim)
        {
            // Move time follows the Entry clip length minus error; the sprite path uses a fixed 2
            // s instead.
            totalMoveTime = AnimCtrl.GetAnimationDuration(spineAnimation, enemyAnimation.Entry) - error;
        }
        else
        {
            totalMoveTime = 2f;
        }
    }

    void Update()
    {
        FixingHitAnimation();
    }

    // calling because of context scene was changing before animation completion
    private void FixingHitAnimation()
    {
        if (!isHit)
            return;

        // Counts time while a hit is active and switches back to idle once hitTime passes
        // hitDuration.
        if (hitTime < hitDuration)
        {
            hitTime += Time.deltaTime;
        }
        else if (hitTime > hitDuration)
        {
            PlayNormal();
            isHit = false;
        }
    }

    private void DragTheBodyOut()
    {
        // For a MiniBoss this is a 2.2 s move back to the start position.
        LeanTween.moveLocal(gameObject, startPosition, DieAnimDelay + 0.2f);
    }

    protected void OnDestroy()
    {
        // Detaching stops the Spine state from calling into a destroyed component, and cancelling
        // stops tweens on this object from running their callbacks afterwards.
        if (spineAnimationState != null && !SpriteAnim)
            spineAnimationState.Complete -= SpineAnimationState_Complete;
        LeanTween.cancel(gameObject);
    }

    void IGameplayAnim.GameStarting()
    {
        gameObject.transform.localPosition = startPosition;
        // Begins after a 1.5 s delay: onStart plays the looping Entry animation and looping entry
        // sound and shows the object; onComplete stops the sound, marks the entrance done and
        // switches to idle.
        LeanTween.moveLocal(gameObject, endPosition, totalMoveTime)
            .setDelay(1.5f)
            .setOvershoot(0.5f)
            .setEase(LeanTweenType.linear)
            .setOnStart(() =>
            {
                PlayAnim(enemyAnimation.Entry, true);
                audioSource.Play(enemyAudio.entry, 1f, true);
                gameObject.SetActive(true);
            })
            .setOnComplete(() =>
            {
                audioSource.Stop();
                isEntered = true;
                PlayNormal();
            });
    }

    void PlayNormal()
    {
        // Unity's overloaded null check catches a destroyed object, because this runs from tween
        // and animation callbacks that can arrive late.
        if (this != null)
        {
            if (isEntered)
                (this as IGameplayAnim).Normal();
        }
    }

    void SpawnDeathPrefab()
    {
        var gObj = GameObject.Instantiate(StudioSingletonSafe<SpriteLoader>.Instance.effects.DragonDeathEffect);
        // Parented with worldPositionStays false, so the effect keeps its prefab local position
        // relative to the dragon.
        gObj.transform.SetParent(transform, false);
    }

    void IGameplayAnim.Throw()
    {
    }

    void IGameplayAnim.BirdLanded(bool final)
    {
        StartCoroutine(BirdLandedCor(final));
    }

    System.Collections.IEnumerator BirdLandedCor(bool final)
    {
        yield return new WaitForSeconds(HitAnimDelay);

        // A killing hit plays Die once and queues the optional looping Die_Ctd after it. On a
        // double-boss level the MiniBoss then waits 1 s (half of 2 s) before sliding back to its
        // start over 2.2 s.
        if (final)
        {
            PlayAnim(enemyAnimation.Die, false, hitTimeScale);
            StudioSingletonScene<GameplayController>.Instance.isBossDeathAnimationStart = true;
            StudioSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
            if (!string.IsNullOrEmpty(enemyAnimation.Die_Ctd))
            {
                AddAnim(enemyAnimation.Die_Ctd, true);
            }
            audioSource.PlayOneShot(enemyAudio.die);
            if (me == EnemyTheme.MiniBoss && GlobalData.IsDragonDoubleBossLevel())
            {
                yield return new WaitForSeconds(DieAnimDelay / 2f);
                DragTheBodyOut();
            }
        }
        else
        {
            // A normal hit plays Hit once; SpineAnimationState_Complete returns to idle when it
            // ends.
            PlayAnim(enemyAnimation.Hit, false, hitTimeScale);
            StudioSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
            audioSource.PlayOneShot(enemyAudio.hit);
        }

        isDead = final;
    }

    void IGameplayAnim.Normal()
    {
        if (!SpriteAnim)
        {
            var current = spineAnimation.state.GetCurrent(0);
            // Skips restarting Idle when it is already on track 0, so the loop is not reset and
            // the current sound keeps playing.
            if (current.animation.name == enemyAnimation.Idle)
                return;
            audioSource.Stop();
            PlayAnim(enemyAnimation.Idle, true, idleTimeScale);
        }
        else
        {
            audioSource.Stop();
            PlayAnim(enemyAnimation.Idle, true, idleTimeScale);
        }
    }

    void IGameplayAnim.Win()
    {
    }

    void IGameplayAnim.WinOver()
    {
    }

    void IGameplayAnim.Lose()
    {
        // Losing plays the Continue animation in a loop, with its sound played once.
        PlayAnim(enemyAnimation.Continue, true, happyTimeScale);
        audioSource.Play(enemyAudio.gContinue, 1f, false);
    }

    void IGameplayAnim.Continue()
    {
        (this as IGameplayAnim).Normal();
    }

    void IGameplayAnim.GameOver()
    {
        PlayAnim(enemyAnimation.Happy, true, happyTimeScale);
        audioSource.Play(enemyAudio.win, 1f, true);
    }

    void IGameplayAnim.Aim()
    {
        PlayAnim(enemyAnimation.Aim, true, happyTimeScale);
    }

    void IGameplayAnim.Special(SpecialState specialState)
    {
        // Bubble animations play once at time scale 1, and the Complete handler returns to idle
        // afterwards; other states are ignored.
        switch (specialState)
        {
            case SpecialState.BubbleHit:
                PlayAnim(enemyAnimation.Bubble_Hit);
                break;
            case SpecialState.BubbleMiss:
                PlayAnim(enemyAnimation.Bubble_Miss);
                audioSource.Play(enemyAudio.happy, 1f, true);
                break;
        }
    }

    void SetAnimationState()
    {
        spineAnimation.Initialize(false);
        spineAnimationState = spineAnimation.AnimationState;

        if (spineAnimationState != null)
        {
            // Removing before adding keeps the handler subscribed exactly once if this runs again.
            spineAnimationState.Complete -= SpineAnimationState_Complete;
            spineAnimationState.Complete += SpineAnimationState_Complete;
        }
    }

    void PlayAnim(string animName, bool loop = false, float timeScale = 1f)
    {
        // Spine path: sets the state up lazily, and an unknown name is logged and replaced by a
        // one-shot Idle. Sprite path: the name is mapped to Animator bools.
        if (!SpriteAnim)
        {
            if (spineAnimationState == null)
                SetAnimationState();

            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
                spineAnimationState.SetAnimation(0, animName, loop);
                // Time scale applies to the whole animation state, not just this entry, so a later
                // PlayAnim or AddAnim overrides it.
                spineAnimationState.TimeScale = timeScale;
            }
            else
            {
                Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null",
                    animName));
                PlayAnim(enemyAnimation.Idle);
            }
        }
        else
        {
            Debug.Log(animName);
            switch (animName)
            {
                case "Entry":
                case "Enter":
                    spriteAnimation.SetBool("Walk", true);
                    spriteAnimation.SetBool("Idle", false);
                    break;
                case "Lose":
                case "Lose_Loop":
                    LeanTween.delayedCall(1, PlayerLose);
                    break;
                case "Idle":
                case "Bubble_Miss":
                case "Continue":
                    spriteAnimation.SetBool("Walk", false);
                    spriteAnimation.SetBool("Idle", true);
                    break;
                case "Hit":
                case "Happy-EnemyHit":
                    // A new hit cancels the pending return to idle, sets Hurt, and schedules
                    // StartIdleAnim again after 1 s.
                    CancelInvoke("StartIdleAnim");
                    spriteAnimation.SetBool("Idle", false);
                    spriteAnimation.SetBool("Hurt", true);
                    Invoke("StartIdleAnim", 1);
                    break;
                default:
                    Debug.Log("Dragon Play Animation ============== " + animName);
                    break;
            }
        }
    }

    private void PlayerLose()
    {
        // Cancelling the pending idle keeps it from overriding the Die state.
        CancelInvoke("StartIdleAnim");
        spriteAnimation.SetBool("Hurt", false);
        spriteAnimation.SetBool("Idle", false);
        spriteAnimation.SetBool("Die", true);
    }
    private void StartIdleAnim()
    {
        spriteAnimation.SetBool("Hurt", false);
        spriteAnimation.SetBool("Idle", true);
    }

    void AddAnim(string animName, bool loop = false, float timeScale = 1f, float delay = 0f)
    {
        // Queues the animation after the current one on track 0; unlike PlayAnim it neither sets
        // up the state nor falls back to Idle.
        if (!SpriteAnim)
        {
            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
                spineAnimationState.AddAnimation(0, animName, loop, delay);
                spineAnimationState.TimeScale = timeScale;
            }
            else
            {
                Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null",
                    animName));
            }

        }
        else
        {
            Debug.Log("Add Animation without Spine");
        }
    }

    void SpineAnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        // Complete also fires at the end of each loop of a looping animation; only Bubble_Hit,
        // Bubble_Miss and a non-fatal Hit lead back to idle.
        if (trackEntry.animation.name == enemyAnimation.Bubble_Hit
            || trackEntry.animation.name == enemyAnimation.Bubble_Miss)
        {
            PlayNormal();
        }
        else if (trackEntry.animation.name == enemyAnimation.Hit && !isDead)
        {
            PlayNormal();
        }
    }

    string GetAnimName()
    {
        // Empty when no skeleton is assigned.
        if (spineAnimation != null)
            return spineAnimation.AnimationName;
        else
            return string.Empty;
    }
}
