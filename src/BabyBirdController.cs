/*
 * Animates one rescued baby bird from its cage release to its resting behaviour, with flight and
 * landing chosen by its type. Start enters Release, which after half a second enters Flying. FlyMe
 * then tweens the bird along a bezier curve, and the tween's completion moves it to Landed.
 * Attacking birds then continue along the dragon path, and fly-away birds are destroyed on
 * arrival. Landing birds play a Transition animation, and its Spine completion either applies a
 * queued request or starts the Idle/Walk cycle that Update advances. Gameplay events arrive
 * through IGameplayAnim and are held in nextState while the bird is still airborne.
 */
using System.Collections;
using Studio;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;






public class BabyBirdController : MonoBehaviour, IGameplayAnim
{
	/// <summary>
	/// Reads the path from the scene's LevelCharacterManager on each access. Attacking birds fly to
	/// its first point and then through its second and third, so it needs at least three entries.
	/// </summary>
	public Transform[] dragonPath
	{
		get
		{
			return StudioSingletonScene<LevelCharacterManager>.Instance.dragonPath;
		}
	}

    [SerializeField]
    GameObject hitText;

    public bool isSpriteAnimation = false;

    /// <summary>
    /// Declaration order matters. GameOver, Win and Lose compare states against Landed, and the
    /// Transition callback compares nextState with currentState by order, so inserting a member
    /// shifts which states count as still airborne.
    /// </summary>
    private enum RescuedBirdState
    {
        None,
        InCage,
        Release,
        Flying,
        Landed,
        Attack,
        Idle,
        Walk,
        Happy,
        Continue,
        GameEnd
    }
    public const float WIN_FLY_DELAY = 3f;

    [SerializeField]
    FaceDirection flipStyle;

    [SerializeField]
    private RescuedBirdState currentState = RescuedBirdState.InCage;
    /// <summary>
    /// Holds a state requested while the bird is airborne. It is applied, then cleared to None,
    /// when the Transition animation completes.
    /// </summary>
    RescuedBirdState nextState = RescuedBirdState.Release;
    /// <summary>
    /// Remembers where to return once the Happy animation finishes.
    /// </summary>
    RescuedBirdState prevState = RescuedBirdState.InCage;

    [SerializeField]
    private BabyBirdType babybirdType;

    [SerializeField]
    private SpeechBubble speechBubblePrefab;

    public Image[] landingAreas;
    public Transform[] flyAwayBirdScreenOutPoint;

    public StudioAudioSource audioSource;

    [SerializeField]
    private SkeletonAnimation spineAnimation;

    [SerializeField]
    private Animator spriteAnimation;

    private Spine.AnimationState spineAnimationState;


    [SerializeField]
    Vector2 bottom_left;

    [SerializeField]
    Vector2 top_right;

    [SerializeField]
    Vector4 walkArea;

    [SerializeField]
    Vector4 walkAreaExtended;

    [SerializeField]
    float moveSpeed = 0.1f;
    /// <summary>
    /// Walk target in local space, chosen by OnWalk and reached in Update.
    /// </summary>
    Vector3 newLocation;
    float minimumWalkDistance;
    float idleDuration;
    float idleCounter;

    private static bool TEST_LANDING = false;

    /// <summary>
    /// A new random value is drawn on each read, so two reads during one flight can differ. For a
    /// landing bird a draw of 3.147 rounds to 3.15, and types not listed get zero.
    /// </summary>
    float FlyDuration
    {
        get
		{
			return babybirdType == BabyBirdType.Landing_Bird ? (float)(Math.Round(UnityEngine.Random.Range(2f, 4.5f),2,MidpointRounding.ToEven)) : 
				babybirdType == 	BabyBirdType.Fly_Away_Bird ? 2f :
				babybirdType == 	BabyBirdType.Attacking_Bird ? (float)(Math.Round(UnityEngine.Random.Range(1.8f, 2.2f),2,MidpointRounding.ToEven)) :
				0;
        }
    }

    [Header("Attacking Bird Fly Var")]
    [SerializeField]
    private AnimationCurve flyCurve;
    [SerializeField]
    Vector3 manipulateVec;
    /// <summary>
    /// Local offset applied to the child art of attacking birds in InitializeForLevel.
    /// </summary>
    Vector3 attackingBirdPositionShift = new Vector3(-0.116f, -0.33f, 0f);
    private int birdIndex;
    /// <summary>
    /// Name of the last animation set by PlayAnim. Complete events for any other animation are
    /// ignored.
    /// </summary>
    private string lastPlayedAnimation = string.Empty;

    /// <summary>
    /// Set through IGameplayAnim.BirdLanded. Once true, Update stops the walk and idle cycle and a
    /// finished Transition goes to GameEnd.
    /// </summary>
    bool isFinalBirdLanded = false;
	/// <summary>
	/// Parents the bird art under this object and picks the animation component for the art kind.
	/// It then derives the type, and dragon levels give attacking birds whatever the item's flag
	/// says. It is expected to run before Start, since Start and the release step use the animation
	/// and audio it sets up.
	/// </summary>
	public void InitializeForLevel(BabyBirdItem child, int birdIndex)
	{
		this.birdIndex = birdIndex;
        child.transform.SetParent(transform, false);

		if (!isSpriteAnimation)
        	spineAnimation = child.GetComponent<Spine.Unity.SkeletonAnimation>();
		else
			spriteAnimation = child.GetComponent<Animator>();

        flipStyle = child.faceFlyDirection;
        if (GlobalData.IsDragonLevel())
        {
            babybirdType = BabyBirdType.Attacking_Bird;
        }
        else if(child.flyAwayBird)
        {
            babybirdType = BabyBirdType.Fly_Away_Bird;
        }
        else
        {
            babybirdType = BabyBirdType.Landing_Bird;
        }

        if(audioSource == null)
        {
            audioSource = GetComponent<StudioAudioSource>();
        }
        audioSource.Check();

        // Only attacking birds shift their art; other types keep the child's own local position.
        if (babybirdType == BabyBirdType.Attacking_Bird)
            child.transform.localPosition = attackingBirdPositionShift;

        child.gameObject.SetActive(true);
    }
    /// <summary>
    /// Binds the Spine completion handler before any animation plays, then begins the release
    /// sequence.
    /// </summary>
    private void Start()
    {
        SetAnimationState();
        ChangeState(RescuedBirdState.Release);
    }

    private void Update()
    {
        if (!isFinalBirdLanded)
        {
            if (currentState == RescuedBirdState.Walk)
            {
                // Moves a third of a unit per second in local space. MoveTowards stops exactly on
                // the target, so the equality check below is reached.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, newLocation, Time.deltaTime / 3f);
                if (transform.localPosition == newLocation)
                {
                    ChangeState(RescuedBirdState.Idle);
                }
            }
            else if (currentState == RescuedBirdState.Idle)
            {
                // Idle lasts the random idleDuration set by OnIdle, after which a new walk starts
                // and the counter resets.
                idleCounter += Time.deltaTime;
                if (idleCounter > idleDuration)
                {
                    ChangeState(RescuedBirdState.Walk);
                    idleCounter = 0f;
                }
            }
        }

    }

    /// <summary>
    /// Unsubscribing and stopping coroutines also cancels any pending DelayCall, so a disabled bird
    /// skips its queued state changes.
    /// </summary>
    void OnDisable()
    {
        if(!isSpriteAnimation && spineAnimationState != null)
            spineAnimationState.Complete -= SpineAnimationState_Complete;

        StopAllCoroutines();
    }

    /// <summary>
    /// Runs the entry handler for the new state before recording it, so prevState holds the state
    /// being left.
    /// </summary>
    void ChangeState(RescuedBirdState newState)
    {
        prevState = currentState;

        switch (newState)
        {
            case RescuedBirdState.Release:
                OnReleaseFromCage();
                break;
            case RescuedBirdState.Flying:
                OnFlying();
                break;
            case RescuedBirdState.Landed:
                OnLanded();
                break;
            case RescuedBirdState.Idle:
                if (newState == RescuedBirdState.Continue || newState == RescuedBirdState.GameEnd)
                {
                    return;
                }
                OnIdle();
                break;
            case RescuedBirdState.Walk:
                if (newState == RescuedBirdState.Continue || newState == RescuedBirdState.GameEnd)
                {
                    return;
                }
                OnWalk();
                break;
            case RescuedBirdState.Attack:
                OnAttack();
                break;
            case RescuedBirdState.Happy:
                // Entering Happy from Happy would return to Happy again, so it falls back to Idle.
                // From Walk, for example, the bird later re-enters Walk and picks a fresh target.
                prevState = (currentState == newState ? RescuedBirdState.Idle : currentState);
                OnHappy();
                break;
            case RescuedBirdState.Continue:
                OnContinue();
                break;
            case RescuedBirdState.GameEnd:
                OnGameEnd(StudioSingletonScene<GameplayController>.Instance.levelCleared);
                break;
        }

        currentState = newState;
    }

    void OnReleaseFromCage()
    {
		// Only landing birds register with GameplayAnimReporter here.
		if (babybirdType == BabyBirdType.Landing_Bird)
		{
			StudioSingletonScene<GameplayAnimReporter>.Instance.Add(this);
		}
        audioSource.Play(BaseManager.Instance.sfxRescueBirds.release, audioSource.volume);
        DelayCall(.5f, () => ChangeState(RescuedBirdState.Flying));
    }

    void OnFlying()
    {
        PlayAnim(babybirdType == BabyBirdType.Attacking_Bird ? AnimName.AttackingBirdAnimation.Flying : AnimName.BirdAnimation.Flying, true);
        // Attacking birds use the last flying clip, and others index by birdIndex minus one, so
        // bird 1 uses clip 0.
        int flyingartIndex = babybirdType == BabyBirdType.Attacking_Bird ? (BaseManager.Instance.sfxRescueBirds.flying.Length - 1) : (birdIndex - 1);
        if(BaseManager.Instance.sfxRescueBirds.flying.Length > 0)
            audioSource.Play(BaseManager.Instance.sfxRescueBirds.flying[flyingartIndex], volume: audioSource.volume, loop: true);

        Vector2 flyTo = GetTarget();
        Vector2 manipulate = Vector2.zero;

        if (babybirdType == BabyBirdType.Landing_Bird)
        {
            // manipulate offsets one bezier control point. Zero keeps the curve straight toward
            // the target, while left or up scaled by 1 to 3 bends the approach.
            manipulate = StudioRandom.pickRandom<Vector2>(Vector2.left, Vector2.up, Vector2.zero) * (UnityEngine.Random.Range(1f, 3f));
        }
        else if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            //go down and away
            manipulate = (Vector2.down + (flyTo.x > transform.position.x ? Vector2.left : Vector2.right)) * UnityEngine.Random.Range(1f, 5f);
        }
        else if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            manipulate = StudioRandom.pickRandom<Vector2>(Vector2.left, Vector2.zero) * (UnityEngine.Random.Range(2f, 4f));
        }

        if (babybirdType != BabyBirdType.Attacking_Bird)
        {
            // FlyMe returns delay plus flight time, so Transition starts 0.16 s before the tween
            // ends. With a 3.15 s flight it starts at 2.99 s, and its completion later decides the
            // post-landing state.
            float transitionStart = FlyMe(flyTo, FlyDuration, 0f, manipulate, LeanTweenType.easeInBack, null, () => ChangeState(RescuedBirdState.Landed));

            DelayCall(transitionStart - 0.16f, () => PlayAnim("Transition"));
        }
        else
        {
            // Attacking birds first reach dragonPath[0] using the serialized curve and offset.
            // They then turn 180 degrees over 0.45 s and tween through the second and third path
            // points. Reaching index 2 enters Landed, and the object is destroyed 0.55 s after the
            // tween ends.
            FlyMe(GetTarget(), FlyDuration, 0f, manipulateVec, LeanTweenType.animationCurve, flyCurve, () =>
            {
                DelayCall(FlyDuration * 0.35f, () =>
                {
                    PlayAnim(AnimName.AttackingBirdAnimation.Attack);
                });

                StartCoroutine(Rotate(0.45f));

                _TweenPosition tp = GetComponent<_TweenPosition>();
                tp.enabled = true;
                tp.Tween(new System.Collections.Generic.List<Vector3>() { transform.position, GetSecondTarget(), GetThirdTarget() }, false, FlyDuration, currentpoint =>
                {
                    if (currentpoint == 2)
                    {
                        ChangeState(RescuedBirdState.Landed);
                    }

                }, () =>
                {
                    Destroy(gameObject, 0.55f);
                });
            });
        }

        // Fly-away birds report as landed as soon as they take off, since their flight ends at a
        // screen-out point.
        if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }
    }

    void OnLanded()
    {
        // Landing birds copy y into z so depth follows height on screen, then report the landing.
        // The Transition completion picks what happens next.
        if (babybirdType == BabyBirdType.Landing_Bird)
        {
            //Land
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y);
            audioSource.Play(BaseManager.Instance.sfxRescueBirds.landed, 1f, loop: false);

            StudioSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }
        else if(babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            //Fly away
            Destroy(gameObject, 1f);
        }
        else if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            // Shows the hit text at the second path point while the bird keeps moving toward the
            // third.
            StartCoroutine(OnAttackingBirdLanded());
            StudioSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }
    }

    void OnAttack()
    {
    }

    void OnIdle()
    {
        // Loops one randomly picked idle animation for 2 to 6 seconds.
        string anim = StudioRandom.pickRandom<string>(AnimName.BirdAnimation.Idle);
        PlayAnim(anim, true);
        idleDuration = UnityEngine.Random.Range(2f, 6f);
    }

    /// <summary>
    /// Picks a random point inside the walk rectangle, stored in the Vector4 as x min, x max, y
    /// min, y max; wider screens use the extended rectangle. z then copies y for depth.
    /// </summary>
    void OnWalk()
    {
        //Get new location
        if (StudioUILib.IsIphoneX() || StudioUILib.ScreenAspectRatio == StudioUILib.ARRange.MORE_IPHONE)
        {
            newLocation = new Vector3(UnityEngine.Random.Range(walkAreaExtended.x + minimumWalkDistance, walkAreaExtended.y - minimumWalkDistance), UnityEngine.Random.Range(walkAreaExtended.z + minimumWalkDistance, walkAreaExtended.w - minimumWalkDistance), 0f);
        }
        else
        {
            newLocation = new Vector3(UnityEngine.Random.Range(walkArea.x + minimumWalkDistance, walkArea.y - minimumWalkDistance), UnityEngine.Random.Range(walkArea.z + minimumWalkDistance, walkArea.w - minimumWalkDistance), 0f);
        }

        newLocation.x += minimumWalkDistance;
        newLocation.z = newLocation.y;
        //Change bird anim according to location to walk towards
        FlipForTarget(new Vector2(newLocation.x, newLocation.y));
        PlayAnim(AnimName.BirdAnimation.Walk, true);
    }

    void OnHappy()
    {
        PlayAnim("Happy rescued");
    }

    void OnContinue()
    {
        PlayAnim("Continue", loop: true);
    }
    /// <summary>
    /// The end animation is queued after the current one with a random 1 to 2 s delay rather than
    /// replacing it. The win flag comes from the level-cleared state.
    /// </summary>
    void OnGameEnd(bool win)
    {
        AddAnim(((win ? "Win" : "GameOver")), loop: true, delay: UnityEngine.Random.Range(1f, 2f));
    }

    /// <summary>
    /// Hides the hit text 0.75 s after showing it, while the attack sound plays.
    /// </summary>
    IEnumerator OnAttackingBirdLanded()
    {
        hitText.transform.position = GetSecondTarget();
        hitText.gameObject.SetActive(true);
        audioSource.Play(BaseManager.Instance.sfxRescueBirds.attack,audioSource.volume);
        yield return new WaitForSeconds(0.75f);

        hitText.GetComponent<TweenMeNonUI>().CloseDisable();
        yield return null;
    }

    /// <summary>
    /// Lerps the z angle from its start by angle over duration. On the last frame t/duration can
    /// exceed 1, and Lerp clamps that to the end angle.
    /// </summary>
    IEnumerator Rotate(float duration, float angle = -180f)
    {
        float startRotation = this.transform.eulerAngles.z;
        float endRotation = startRotation + angle;
        float t = 0.0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            float zRotation = Mathf.Lerp(startRotation, endRotation, t / duration);
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, zRotation);
            yield return null;
        }
    }

    /// <summary>
    /// Art facing left is turned 180 degrees about Y when the target lies to its right, and
    /// right-facing art when the target lies to its left. Other styles are never flipped.
    /// </summary>
    void FlipForTarget(Vector2 targetPosition)
    {
        if (flipStyle == FaceDirection.LEFT)
        {
            Flip(targetPosition.x > transform.position.x ? 180f : 0f);
        }
        else if (flipStyle == FaceDirection.RIGHT)
        {
            Flip(targetPosition.x < transform.localPosition.x ? 180f : 0f);
        }
    }

    void Flip(float finalY)
    {
        // A zero-time tween sets the Y rotation at once.
        LeanTween.rotateY(gameObject, finalY, 0f);
    }

    /// <summary>
    /// Landing birds pick a random point inside a randomly chosen landing image. World corners come
    /// bottom-left, top-left, top-right, bottom-right, so x spans corners 0 to 2 and y spans
    /// corners 0 to 1.
    /// </summary>
    Vector2 GetTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            return dragonPath[0].position;
        }
        else if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            return StudioRandom.pickRandom<Transform>(flyAwayBirdScreenOutPoint).position;
        }
        else
        {
            Vector3[] fourCornersArray = new Vector3[4];
            StudioRandom.pickRandom<Image>(landingAreas).GetComponent<RectTransform>().GetWorldCorners(fourCornersArray);

            // Debug switch that lands the bird exactly on a corner.
            if(TEST_LANDING)
            {
                Debug.LogError("-- TEST LANDING bird at corner");
                return StudioRandom.pickRandom<Vector3>(fourCornersArray);
            }

            // For corners (0,0), (0,2), (3,2), (3,0), x falls in 0..3 and y in 0..2.
            float x = UnityEngine.Random.Range(fourCornersArray[0].x, fourCornersArray[2].x);
            float y = UnityEngine.Random.Range(fourCornersArray[0].y, fourCornersArray[1].y);
            return new Vector2(x, y);
        }
    }

    Vector2 GetSecondTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            return dragonPath[1].position;
        }
        else
        {
            StudioLog.Error("2nd target does not exist");
            return GetTarget();
        }
    }

    Vector2 GetThirdTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            // The final point sits half a unit up and right of the third path point.
            return dragonPath[2].position + new Vector3(0.5f, 0.5f, 0);
        }
        else
        {
            StudioLog.Error("2nd target does not exist");
            return GetTarget();
        }
    }

    #region FlyMe

    /// <summary>
    /// Builds one cubic bezier segment from the current position to destination. One control point
    /// sits at destination and the other at destination plus manipulate, so a zero manipulate gives
    /// a straight line. A custom curve is used only when the ease type asks for one and a curve is
    /// given.
    /// </summary>
    float FlyMe(Vector2 destination, float flyTime, float delay, Vector2 manipulate, LeanTweenType leanTweenType = LeanTweenType.linear, AnimationCurve curve = null, System.Action onComplete = null)
    {
        FlipForTarget(destination);
        LTBezierPath localPath = new LTBezierPath(new Vector3[] {
			transform.position,
			destination,
			destination + manipulate,
			destination
		});


        LTDescr descr = LeanTween.move(gameObject, localPath, flyTime).
			setDelay(delay).setOvershoot(0.3f).
			setOnComplete(onComplete);

        if (leanTweenType == LeanTweenType.animationCurve && curve != null)
        {
            descr.setEase(curve);
        }
        else
        {
            descr.setEase(leanTweenType);
        }
        

        // Callers use the returned end time to schedule work relative to arrival.
        return delay + flyTime;
    }
    #endregion

    #region IGameplayAnim

    void IGameplayAnim.GameStarting()
    {
        
    }

    void IGameplayAnim.Throw()
    {
       
    }

    void IGameplayAnim.BirdLanded(bool final)
    {
        isFinalBirdLanded = final;
    }

    void IGameplayAnim.GameOver()
    {
        // Before landing, the request is deferred until the Transition completes; after landing,
        // the end animation is queued now.
        if (currentState < RescuedBirdState.Landed)
        {
            nextState = RescuedBirdState.GameEnd;
        }
        else
        {
            ChangeState(RescuedBirdState.GameEnd);
        }
    }

    void IGameplayAnim.Continue()
    {
        ((IGameplayAnim)this).Normal();
    }

    void IGameplayAnim.WinOver()
    {
        
    }

    void IGameplayAnim.Normal()
    {
        // Only states after Landed resume the walk cycle, 60 percent to Idle and 40 to Walk.
        // Airborne or just-landed birds are left alone.
        if(currentState > RescuedBirdState.Landed)
            ChangeState(StudioRandom.getRandomWeightageBool(60f) ? RescuedBirdState.Idle : RescuedBirdState.Walk);
    }

    void IGameplayAnim.Lose()
    {
        if (currentState < RescuedBirdState.Landed)
        {
            nextState = RescuedBirdState.Continue;
        }
        else
        {
            ChangeState(RescuedBirdState.Continue);
        }
    }

    void IGameplayAnim.Win()
    {
        if(currentState < RescuedBirdState.Landed)
        {
            nextState = RescuedBirdState.GameEnd;
        }
        else
        {
            ChangeState(RescuedBirdState.GameEnd);
        }
    }

    void IGameplayAnim.Aim()
    {
        
    }

    void IGameplayAnim.Special(SpecialState specialState)
    {
        switch (specialState)
        {
            case SpecialState.Cheer:
                // Cheer only interrupts the walk cycle, and the Happy completion returns to the
                // previous state.
                if (currentState == RescuedBirdState.Idle || currentState == RescuedBirdState.Walk)
                {
                    ChangeState(RescuedBirdState.Happy);
                }
                break;
        }
    }
    #endregion

    #region SPINE ANIM
    void SetAnimationState()
    {
        if(!isSpriteAnimation)
        {
            spineAnimationState = spineAnimation.AnimationState;
            
            if (spineAnimationState == null) return;
            // Removing before adding keeps a single subscription when PlayAnim calls this again.
            spineAnimationState.Complete -= SpineAnimationState_Complete;
            spineAnimationState.Complete += SpineAnimationState_Complete;
        }
    }

    /// <summary>
    /// Lazily binds the animation state, then sets the animation on track 0, replacing whatever
    /// plays there. It also records the name so the Complete handler reacts to it.
    /// </summary>
    void PlayAnim(string animName, bool loop = false, float timeScale = 1f)
    {
        if (!isSpriteAnimation)
        {
            if (spineAnimationState == null)
            {
                SetAnimationState();
            }

            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
				lastPlayedAnimation = animName;
                spineAnimationState.SetAnimation(0, animName, loop);
                spineAnimationState.TimeScale = timeScale;
            }
            else
            {
                Debug.LogError(String.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
            }
        }
    }

    /// <summary>
    /// Queues on track 0 after the current entry instead of replacing it. The name is not recorded,
    /// so the handler ignores this animation's completion.
    /// </summary>
    void AddAnim(string animName, bool loop = false, float timeScale = 1f, float delay = 0)
    {
        if (!isSpriteAnimation)
        {
            if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
            {
                spineAnimationState.AddAnimation(0, animName, loop, delay);
                spineAnimationState.TimeScale = timeScale;
            }
            else
            {
                Debug.LogError(String.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
            }
        }
    }

    void SpineAnimationState_Complete(Spine.TrackEntry trackEntry)
    {
		// Animations queued by AddAnim, or replaced before they finish, are filtered out here.
		if (trackEntry.animation.name != lastPlayedAnimation)
		{
			return;
		}
        if (trackEntry.animation.name == "Transition")
        {
			// A bird in Landed (4) with nextState GameEnd (10) goes straight to GameEnd. With the
			// initial Release (2) or None, it instead picks Idle or Walk and shows a speech bubble
			// one time in four.
			if ((int)nextState >= (int)currentState)
			{
				ChangeState(nextState);
			}
			else
			{
				if (StudioRandom.getRandomWeightageBool(25f))
				{
					SpeechBubble currentSpeechBubble = Instantiate(speechBubblePrefab, transform, false);

					audioSource.Play(BaseManager.Instance.sfxRescueBirds.speech,audioSource.volume);
					currentSpeechBubble.Show();
				}
				if (!isFinalBirdLanded)
				{
				ChangeState(StudioRandom.getRandomWeightageBool(60f) ? RescuedBirdState.Idle : RescuedBirdState.Walk);
				}
				else
				{
					ChangeState(RescuedBirdState.GameEnd);
				}
			}
				// Clearing nextState stops a later Transition from replaying the same request.
				nextState = RescuedBirdState.None;
        }
        else if (trackEntry.animation.name == "Happy rescued")
        {
            ChangeState(prevState);
        }
    }
    #endregion

    /// <summary>
    /// Runs callback after delay seconds on this component's coroutines, so disabling the bird
    /// cancels it.
    /// </summary>
    void DelayCall(float delay, System.Action callback)
    {
        StartCoroutine(_DelayCall(delay, callback));
    }

    IEnumerator _DelayCall(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);

        callback.Invoke();
    }
}
