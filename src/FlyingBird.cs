/*
 * Drives one bird that flies along a spline path, switching between flying and idle pauses. On
 * enable it gathers the unlocked animal children and chooses either the animal unlocked at the
 * current level or the selected theme. It then shows only that animal and starts the mover. If
 * animals are turned off or none are unlocked, it disables itself. ScreenPoint and OffScreenPoint
 * pause the mover and play Idle; a delayed call then resumes Flying.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Studio;
using Spine;
using Spine.Unity;
using Studio.Constants;
using SWS;

public class FlyingBird : MonoBehaviour
{
    bool isIdle;
    /// <summary>
    /// Id of the pending resume call, so OnEnable and Flyaway can pause it; it keeps the last id
    /// after the call fires.
    /// </summary>
    int? ltDelay = null;
    AnimalItem bird;

    splineMove birdMover;
    SkeletonAnimation spineAnimator;

    public List<AnimalItem> unlockedAnims; // separate object childs that will animate
    public AnimalItem[] myAnimals;

    /// <summary>
    /// In test builds the off-screen pause is a fixed 5 seconds instead of 15 to 25.
    /// </summary>
    bool isTest = AppConfig.TEST;
    bool isGameOver = false;

    public void GameOver()
    {
        isGameOver = true;
    }

    public void ScreenPoint()
    {
        if (Studio.Constants.Levels.IsGame())
        {
            // Only in game levels does the bird wait 1 to 4 seconds at an on-screen point;
            // elsewhere it keeps moving.
            PauseAnim(UnityEngine.Random.Range(1f, 4f));
        }
        birdMover.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    public void OffScreenPoint() // WaitPath #3
    {
		// After game over the bird hides at the next off-screen point and stays there.
		if (isGameOver)
		{
			gameObject.SetActive (false);
			return;
		}
        //pausing between two screens.
        BirdBrust bb = birdMover.GetComponentInChildren<BirdBrust>(false);
        if (bb != null)
            bb.StartAgain();
        PauseAnim(isTest ? 5 : UnityEngine.Random.Range(15f, 25f));
        birdMover.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    void PauseAnim(float delay)
    {
        isIdle = true;
        birdMover.Pause();
        PlayAnim("Idle");
        // The delayed call is bound to this GameObject, so the cancel in OnDisable stops a pending
        // resume.
        ltDelay = LeanTween.delayedCall(gameObject, delay, () => { ResumeAnim(); }).id;
    }

    void ResumeAnim()
    {
        isIdle = false;
        PlayAnim("Flying");
        birdMover.Resume();
    }

    void Awake()
    {
        // Every pause and resume goes through the first splineMove found on this object or its
        // children.
        birdMover = GetComponentInChildren<splineMove>();
        unlockedAnims = new List<AnimalItem>();

        // Includes inactive children, because OnEnable deactivates every animal and only the
        // chosen one is turned back on.
        myAnimals = GetComponentsInChildren<AnimalItem>(true);
    }

    #region MONO

    void OnEnable()
    {
        // Rebuilt on every enable, so animals unlocked while the bird was disabled are included.
        unlockedAnims.Clear();
        foreach (var item in myAnimals)
        {
            if (UnlockManager.Instance.IsUnlocked(item.me))
                unlockedAnims.Add(item);
            item.gameObject.SetActive(false);
        }



        if (StudioSetting.Instance.userSetting.animalOn && unlockedAnims.Count > 0)
        {
            InitializeBird();
            // ltDelay can still hold the id from before the last disable.
            if (ltDelay != null)
            {
                LeanTween.pause(ltDelay.Value);
            }
            birdMover.StartMove();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


    void InitializeBird()
    {
        // The animal unlocked at the current level wins, but only if it is among the unlocked
        // children.
        Animals unlockedAnimal = UnlockManager.Instance.ToUnlockAnimal(GlobalData.GetCurrentLevel());

        if (unlockedAnimal != Animals.None)
        {
            foreach (var item in unlockedAnims)
            {
                if (item.me == unlockedAnimal)
                {
                    bird = item;
                    break;
                }
            }
        }

        // If neither search matches, bird stays null: EnableBird hides every animal and plays
        // nothing, yet the mover still starts.
        if (bird == null) // if no newly unlocked then other
        {
            foreach (var item in unlockedAnims)
            {
                if (item.me == FlyBirdThemeController.SELECTED_ANIMAL_THEME)
                {
                    bird = item;
                    break;
                }
            }
        }

        EnableBird(bird);
    }



    void OnDisable()
    {
        // Cleared so the next enable chooses an animal again instead of reusing the previous one.
        bird = null;
        LeanTween.cancel(gameObject);
    }

    #endregion

    #region ANIMATION
    void EnableBird(AnimalItem toShow)
    {
        foreach (var bird in unlockedAnims)
        {
            if (bird != null)
                bird.gameObject.SetActive(false); //deactivate spine, colider and particles
        }

        if (toShow != null)
        {
            // Animation calls go to this animal's skeleton until another animal is enabled.
            spineAnimator = toShow.GetComponent<SkeletonAnimation>();
            toShow.gameObject.SetActive(true);
            ResumeAnim();
        }
    }


    void PlayAnim(string name)
    {
        // Loops the animation on track 0, and does nothing until a skeleton with a state is
        // assigned.
        if (spineAnimator != null && spineAnimator.state != null)
            spineAnimator.state.SetAnimation(0, name, true); // details of animation inside prefab object
    }

    /// <summary>
    /// Cuts an idle pause short: it pauses the pending resume call by id and resumes flying at
    /// once.
    /// </summary>
    void Flyaway()
    {
        if (isIdle && ltDelay != null)
        {
            LeanTween.pause(ltDelay.Value);
            ResumeAnim();
        }
    }
    #endregion
}
