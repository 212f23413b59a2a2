/*
 * The player character in gameplay, animated either through Spine or through an Animator when
 * SpriteAnim is set. IGameplayAnim callbacks choose animation names, and PlayAnim plays them on
 * Spine track 0 or maps them to Animator bools. Spine completion events return the character to
 * idle, a win or crying through animationCheck, depending on game state and the last BirdLanded
 * flag. The powerup sequence places a boost bubble on a bone follower, then tweens it to the
 * cannon.
 */
using UnityEngine;
using System.Collections;
using Studio;
using Constants = Studio.Constants;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class CharacterItem : MonoBehaviour, IGameplayAnim
{

    public bool SpriteAnim;
    [SerializeField] Animator spriteAnimation;
    [SerializeField] SkeletonAnimation spineAnimation;
    [SerializeField] StudioAudioSource audioSource;
    public SkeletonAnimation handSpineAnimator;
    private Spine.AnimationState spineAnimationState;
    public CharacterTheme me;

    public bool moveMe;
    [SerializeField] float TOTAL_MOVE_TIME = 1.9f;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 endPosition = Vector3.zero;
    [SerializeField] GameObject shadow;
    [SerializeField] int powerUpZorder= 11;
    [SerializeField] BoneFollower powerupPlace;
    [SpineBone]
    [SerializeField] string powerupBone;
    [SpineEvent]
    [SerializeField] string spawnPowerUpEvent = string.Empty;
    [SpineEvent]
    [SerializeField] string throwPowerUpEvent = string.Empty;
    [SerializeField] GameObject _character;

    /// <summary>
    /// While set, PlayAnim ignores Spine requests, so no reaction cuts the powerup throw short; the
    /// Complete handler clears it.
    /// </summary>
    private bool isPlayingPowerUpAnimation = false;

    float throwTime = 0;
    float throwDuration = 1.5f;
    bool isThrow = false;

    bool isFinal;
    bool isWin;
    /// <summary>
    /// The character is placed at its start and stays hidden until GameStarting activates it.
    /// </summary>
    void Awake()
    {
        if (moveMe)
            transform.localPosition = startPosition;
        gameObject.SetActive(false);
    }

    void Start()
    {
        if(_character != null && Constants.Levels.IsGame())
        {
            _character.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        }
        // Spine events must be hooked before any animation can report completion or powerup
        // events.
        SetAnimationState();
    }

    /// <summary>
    /// Cancelling the LeanTween calls stops delayed PlayNormal or crying callbacks from running on
    /// a destroyed object.
    /// </summary>
    protected void OnDestroy()
    {
        if (!SpriteAnim)
        {
            if (this != null)
            {
                if (spineAnimationState != null)
                {
                    if (!SpriteAnim)
                    {
                        spineAnimationState.Complete -= (SpineAnimationState_Complete);
                        spineAnimationState.Event -= (SpineAnimationState_Event);
                    }
                }
            }
        }
        LeanTween.cancel(gameObject);
    }

    void PlayNormal()
    {
        if (this != null)
        {
            shadow.SetActive(true);
            ((IGameplayAnim)this).Normal();
        }
    }

    // Update is called once per frame
    void Update()
    {
        FixingThrowAnimation();
    }

    void FixingThrowAnimation()
    {
        // Returns early while isThrow is clear or once remainBubbleShoot drops to -2 or below.
        // Otherwise the time grows until it passes 1.5 seconds, then the character returns to
        // idle.
        if (!isThrow || GameplayController.Instance.remainBubbleShoot + 2 < 1) return;
        if (throwTime < throwDuration) throwTime += Time.deltaTime;
        else if (throwTime > throwDuration)
        {
            PlayNormal();
            isThrow = false;
        }
    }

    #region IGameplayAnim implementation

    void IGameplayAnim.GameStarting()
    {

        // On a second witch attack the character appears directly at its end position and idles,
        // without walking in.
        if (LevelSelectController.IsSecondWitchAttack)
        {
            gameObject.SetActive(true);
            transform.localPosition = endPosition;
            PlayNormal();
        }
        else
        {
            gameObject.SetActive(true);
            string walk = "Walk";
            if (!SpriteAnim)
            {
                // Walking lasts two cycles of the Walk clip: a 0.95 second clip gives 1.9 seconds.
                TOTAL_MOVE_TIME = 2 * AnimCtrl.GetAnimationDuration(spineAnimation, walk);
                PlayAnim(AnimCtrl.IsValidAnimation(spineAnimation, walk) ? walk : "Walk", true);
            }
            else
            {
                TOTAL_MOVE_TIME = 2f;
                PlayAnim("Walk", true);
            }

            // PlayNormal runs after the same time whether the character moves or walks in place.
            if (moveMe)
                LeanTween.moveLocal(gameObject, endPosition, TOTAL_MOVE_TIME).setOnComplete(PlayNormal);
            else
                LeanTween.delayedCall(gameObject, TOTAL_MOVE_TIME, PlayNormal);
        }
    }

    void IGameplayAnim.Throw()
    {
        throwTime = 0;
    }

    /// <summary>
    /// animationCheck reads this after the game ends to choose between winning and crying.
    /// </summary>
    void IGameplayAnim.BirdLanded(bool final)
    {
        isFinal = final;
    }

    void IGameplayAnim.Normal()
    {
        audioSource.Stop();

        // Tension always gives Idle_Tensed. Otherwise a weighted random bool with weight 80 picks
        // the first or second idle name.
        string normal = GameplayAnimReporter.Instance.IsTension ? "Idle_Tensed" : StudioRandom.getRandomWeightageBool(80) ? AnimName.PlayerAnimation.Idle[0] : AnimName.PlayerAnimation.Idle[1];
        string normalCheck = GetCurrentAnimation();
        // Skipping the same name keeps a looping idle from restarting. In sprite mode the current
        // name is empty, so the idle is always set again.
        if (normalCheck == normal) return;
        PlayAnim(normal, true);
    }

    void IGameplayAnim.Win()
    {
        // Runs once per character, and a later GameOver is ignored.
        if (isWin) return;
        audioSource.Stop();
        isWin = true;
        isThrow = false;
        // Characters 1 and 2 pick a random win clip; the others use the first. Character 1 plays
        // it at 0.8 speed.
        string winAnim = me == CharacterTheme.PlrCharacter_1 || me == CharacterTheme.PlrCharacter_2 ? StudioRandom.pickRandom(AnimName.PlayerAnimation.Win) : AnimName.PlayerAnimation.Win[0];
        PlayAnim(winAnim, true, me == CharacterTheme.PlrCharacter_1 ? 0.8f : 1f);
    }

    void IGameplayAnim.WinOver()
    {

    }

    void IGameplayAnim.Lose()
    {
        isThrow = false;
        audioSource.Stop();
        PlayAnim("Continue", true);
    }

    void IGameplayAnim.Continue()
    {
        PlayNormal();
    }

    void IGameplayAnim.GameOver()
    {
        if (isWin) return;
        Debug.Log("playing gameover");
        audioSource.Stop();
        // The check inside the delayed call uses Unity's null test, which is true for a destroyed
        // object.
        LeanTween.delayedCall(gameObject, 1, () => {
            if(this != null)
            {
                PlayAnim("GameOver_Crying", true);
            }
        });
    }

    void IGameplayAnim.Aim()
    {
        if (isWin) return;
        audioSource.Play(BaseManager.Instance.sfxCharacter.aim, 0.5f, true);
        PlayAnim("Aim", true);
    }

    /// <summary>
    /// These are one-shot reactions. When they finish in Spine mode, the Complete handler sends the
    /// character back through animationCheck.
    /// </summary>
    void IGameplayAnim.Special(SpecialState specialState)
    {
        switch (specialState)
        {
            case SpecialState.BirdRescued:
                PlayAnim("Happy-PenguinRescued");
                audioSource.Play(BaseManager.Instance.sfxCharacter.birdRescured, 1, false);
                break;
            case SpecialState.EnemyHit:
                PlayAnim("Happy-EnemyHit");
                break;
            case SpecialState.Combo:
                PlayAnim("Happy-Bubble-ComboHit");
                audioSource.Play(BaseManager.Instance.sfxCharacter.bubbleCombo, 1, false);
                break;
            case SpecialState.BubbleHit:
                PlayAnim("Happy-BubbleHit");
                audioSource.Play(BaseManager.Instance.sfxCharacter.bubbleHit, 0.5f, false);
                break;
            case SpecialState.BubbleMiss:
                PlayAnim("Sad-BubbleMiss");
                break;
        }
    }

    #endregion

    void SetAnimationState()
    {
        if (!SpriteAnim)
        {
            // Calling this again is harmless: handlers are removed before being added, so each is
            // registered once.
            spineAnimation.Initialize(false);
            spineAnimationState = spineAnimation.AnimationState;
            spineAnimationState.Complete -= SpineAnimationState_Complete;
            spineAnimationState.Complete += SpineAnimationState_Complete;
            spineAnimationState.Event -= SpineAnimationState_Event;
            spineAnimationState.Event += SpineAnimationState_Event;
        }
    }

    void PlayAnim(string animName, bool loop = false, float timeScale = 1f)
    {
        if (!SpriteAnim)
        {
            // Requests made during the powerup animation are dropped, not queued.
            if (isPlayingPowerUpAnimation) return;

            if (spineAnimationState == null)
                SetAnimationState();

            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
                // Replaces whatever plays on track 0. TimeScale is set on the whole
                // AnimationState, so it also changes the speed of later clips until reset.
                spineAnimationState.SetAnimation(0, animName, loop);
                spineAnimationState.TimeScale = timeScale;
            }
            else
                Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
        }
        else
        {
            // Names missing from this switch, such as Continue or Happy-BubbleHit, change nothing
            // in sprite mode; loop and timeScale are ignored here.
            switch (animName)
            {
                case "Walk":
                    spriteAnimation.SetBool("Walk", true);
                    spriteAnimation.SetBool("Idle", false);
                    break;
                case "Sad-BubbleMiss":
                    spriteAnimation.SetBool("Sad", true);
                    spriteAnimation.SetBool("Idle", false);
                    StartCoroutine(IdleBack());
                    break;
                case "Aim":
                case "Idle_Tensed":
                case "Idle":
                case "Idle_02":
                    spriteAnimation.SetBool("Sad", false);
                    spriteAnimation.SetBool("Walk", false);
                    spriteAnimation.SetBool("Idle", true);
                    break;
                case "Win":
                case "Win_02":
                    spriteAnimation.SetBool("Jump", true);
                    spriteAnimation.SetBool("Idle", false);
                    break;
                case "Happy-EnemyHit":
                    spriteAnimation.SetBool("Hurt", true);
                    spriteAnimation.SetBool("Idle", false);
                    StartCoroutine(IdleBack());
                    break;
                // Without Spine events, the powerup names start BoosterEvent to spawn and throw
                // the bubble.
                case "Powerup-Throwing":
                case "PickingPowerup":
                    StartCoroutine(BoosterEvent());
                    break;
                case "GameOver_Crying":
                    spriteAnimation.SetBool("Die", true);
                    spriteAnimation.SetBool("Idle", false);
                    break;
            }
        }
    }

    /// <summary>
    /// Sad and hurt poses revert to idle after half a second.
    /// </summary>
    IEnumerator IdleBack()
    {
        yield return new WaitForSeconds(0.5f);
        spriteAnimation.SetBool("Sad", false);
        spriteAnimation.SetBool("Hurt", false);
        spriteAnimation.SetBool("Idle", true);
    }

    IEnumerator BoosterEvent()
    {
        // animationCheck runs first, so the character idles while the bubble is spawned after 0.05
        // seconds and thrown 0.05 seconds later.
        animationCheck();
        yield return new WaitForSeconds(0.05f);
        SpawnPowerUp();
        yield return new WaitForSeconds(0.05f);
        ThrowPowerUp();
    }

    //When multiple Animatios needs to run consecutively 
    void AddAnim(string animName, bool loop = false, float timeScale = 1f, float delay = 0.0f)
    {
        if (!SpriteAnim)
        {
            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
                // Queued after the current track-0 entry with the given delay. The powerup flag is
                // not checked here.
                spineAnimationState.AddAnimation(0, animName, loop, delay);
                spineAnimationState.TimeScale = timeScale;
            }
            else
                Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
        }
        else
        {
            Debug.Log("Add Animation without Spine");
        }
    }

    void SpineAnimationState_Complete(TrackEntry trackEntry)
    {
        // Reaction clips hand back to idle, a win or crying once they finish.
        if (trackEntry.animation.name == "Happy-PenguinRescued" || trackEntry.animation.name == "Happy-EnemyHit"
            || trackEntry.animation.name == "Happy-Bubble-ComboHit" || trackEntry.animation.name == "Happy-BubbleHit" 
            || trackEntry.animation.name == "Sad-BubbleMiss")
        {
            animationCheck();
        }
        else if (trackEntry.animation.name == AnimName.PlayerAnimation.Idle[1])
        {
            animationCheck();
        }
        else if (trackEntry.animation.name == "Powerup-Throwing" || trackEntry.animation.name == "PickingPowerup"
            || trackEntry.animation.name == "Powerup-Throwing" + 4)
        {
            // The lock is cleared before animationCheck so the follow-up PlayAnim is not dropped.
            isPlayingPowerUpAnimation = false;
            animationCheck();
        }
    }

    void SpineAnimationState_Event(TrackEntry trackEntry, Spine.Event e)
    {
        // The event names are set in the inspector and must match the events in the Spine clip.
        if (e.Data.Name == spawnPowerUpEvent)
            SpawnPowerUp();
        else if (e.Data.Name == throwPowerUpEvent)
            ThrowPowerUp();
    }

    SkeletonRenderer GetSkeletonRenderer()
    {
        return !SpriteAnim ? spineAnimation.GetComponent<SkeletonRenderer>() : null;
    }

    string GetBoneName()
    {
        return powerupBone;
    }

    string GetCurrentAnimation()
    {
        // An empty track 0, or a state not set up yet, has no current animation.
        TrackEntry current = SpriteAnim || spineAnimation.state == null ? null : spineAnimation.state.GetCurrent(0);
        return current != null ? current.animation.name : string.Empty;
    }

    /// <summary>
    /// While the game runs the character idles. After the game ends it wins when the final bird
    /// landed and cries otherwise.
    /// </summary>
    void animationCheck()
    {
        if (!GameplayController.Instance.gameEnded) {
            PlayNormal();
        }else if (isFinal)
        {
            if (this != null)
            {
                ((IGameplayAnim)this).Win();
            }
        }else
        {
            PlayAnim("GameOver_Crying", true);
        }
    }

    public void SetPowerupAnim(float speed = 1f)
    {
        // PlayAnim runs before the lock is set, so it is not blocked by its own flag.
        PlayAnim("Powerup-Throwing", false, speed);
        isPlayingPowerUpAnimation = true;
    }


    void SpawnPowerUp()
    {
        // The bone follower is switched on and the tween off, so the bubble's anchor tracks the
        // hand bone.
        powerupPlace.GetComponent<_TweenPosition>().enabled = false;
        powerupPlace.enabled = true;
        // The boost bubble is drawn at sorting order powerUpZorder, 11 by default.
        GameplayController.Instance.SetBoostBubble(BoostDialogUI.Instance.GetSpawnPosition(), powerUpZorder);
    }

    void ThrowPowerUp()
    {
        // The follower is released so the tween can move the anchor from its bone position to the
        // cannon; when the tween finishes, the bubble is reported as loaded.
        powerupPlace.enabled = false;
        var tweenBoost = powerupPlace.GetComponent<_TweenPosition>();
        tweenBoost.enabled = true;
        tweenBoost.Tween(new List<Vector3> { powerupPlace.transform.position, GameplayController.Instance.canon.transform.position }, false, 0.25f, () =>
        {
            GameplayController.Instance.BoostBubbleLoaded();

        });
        // After 0.05 seconds the loaded bubble, if any, gets rendering order 2.
        LeanTween.delayedCall(gameObject, 0.05f, () =>
        {
            if(GameplayController.Instance._loadedBubble != null)
                GameplayController.Instance._loadedBubble.UpdateRenderingOrder(2);
        });

    }


}
