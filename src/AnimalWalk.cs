/*
 * Runs a background creature that walks along a spline from time to time. On enable it collects
 * the unlocked AnimalAnimator children, picks one, and after a random delay shows it on the
 * splineMove path in a random direction. It then reschedules itself until GameOver is called.
 * Every delayed call is registered on this gameObject, so OnDisable cancels the whole cycle at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using SWS;
using Studio;
using Google2u;

public class AnimalWalk : MonoBehaviour {
    private bool isTest = false;
    private splineMove animalMover;
    public List<AnimalAnimator> unlockedAnims;
    public AnimalAnimator[] myAnimals;
    private bool isStraight = false;
    public AnimalAnimator animal;
    private bool isGameOver = false;
    void Awake () {
        animalMover = GetComponentInChildren<splineMove> ();
        unlockedAnims = new List<AnimalAnimator> ();
        myAnimals = GetComponentsInChildren<AnimalAnimator> (true);
    }
    void OnEnable () {
		// Cancels delayed calls left from an earlier enable, so enabling again does not run a
		// second ShowAnimal loop next to the old one.
		OnDisable ();
        unlockedAnims.Clear ();
        foreach (AnimalAnimator animalAnimator in myAnimals) {
            if (StudioSingleton<UnlockManager>.Instance.IsUnlocked (animalAnimator.me)) {
                unlockedAnims.Add (animalAnimator);
            }
            animalAnimator.gameObject.SetActive (false);
        }
        if (StudioSingleton<StudioSetting>.Instance.userSetting.animalOn && unlockedAnims.Count > 0) {
            EnableAnimal ();
            SetAnimalForLevel ();
            LeanTween.delayedCall (gameObject, isTest ? 1f : Random.Range (7f, 12f), () => {
                ShowAnimal ();
            });
        }
        else {
            // If animals are off in the user settings or none are unlocked, the whole walker
            // switches itself off.
            gameObject.SetActive (false);
        }
    }
    void OnDisable () {
        LeanTween.cancel (gameObject);
    }
    /// <summary>
    /// Prefers the unlocked animal whose type the current level unlocks, and otherwise picks a
    /// random unlocked one. This only runs while animal is null, so a choice from an earlier enable
    /// is kept.
    /// </summary>
    private void SetAnimalForLevel () {
        Animals toUnlock = StudioSingleton<UnlockManager>.Instance.ToUnlockAnimal (GlobalData.GetCurrentLevel ());
        if (toUnlock != Animals.None) {
            foreach (AnimalAnimator animalAnimator in unlockedAnims) {
                if (animalAnimator.me == toUnlock) {
                    animal = animalAnimator;
                    break;
                }
            }
        }
        if (animal == null) {
            animal = StudioRandom.pickRandom<AnimalAnimator> (unlockedAnims);
        }
    }
    /// <summary>
    /// LeftCorner shows the mover only on straight runs and RightCorner only on reversed runs.
    /// </summary>
    public void LeftCorner () {
        animalMover.gameObject.SetActive (isStraight);
    }
    public void RightCorner () {
        animalMover.gameObject.SetActive (!isStraight);
    }
    /// <summary>
    /// Straight runs play the spline forward with the mover turned 180 degrees on Y; other runs
    /// play it in reverse with no turn. After GameOver the early return also stops rescheduling.
    /// </summary>
    private void ShowAnimal () {
        if (isGameOver) {
            return;
        }
        isStraight = StudioRandom.getRandomBool ();
        EnableAnimal (animal);
        animalMover.reverse = !isStraight;
        animalMover.transform.rotation = Quaternion.Euler (new Vector3 (0f, isStraight ? 180f : 0f, 0f));
        animalMover.StartMove ();
        LeanTween.delayedCall (gameObject, AnimalRepeatRate (), () => {
            ShowAnimal ();
        });
    }
    public void GameOver () {
        isGameOver = true;
    }
    private void PauseAnim (float delay) {
        animalMover.Pause ();
        if (animal != null) {
            animal.StopAnim ();
        }
        LeanTween.delayedCall (gameObject, delay, () => {
            if (animal != null) {
                animal.StartAnim ();
            }
            animalMover.Resume ();
        });
    }
    private void EnableAnimal (AnimalAnimator toShow = null) {
        foreach (AnimalAnimator anim in unlockedAnims) {
            if (anim != null) {
                anim.gameObject.SetActive (false);
            }
        }
        if (toShow != null) {
            toShow.gameObject.SetActive (true);
            toShow.StartAnim ();
        }
    }
    private float AnimalRepeatRate () {
        return isTest ? Random.Range (18f, 22f) : Random.Range (40f, 60f);
    }
}
