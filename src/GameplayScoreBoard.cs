/*
 * Drives the in-game score bar: it places three star flags along the bar, fills each star once the
 * controller's score reaches its target, and copies the score into the progress bar and the text.
 * Initialize reads controller.starTargets, so those targets must be set before it runs. Initialize
 * also resets prevScore, which makes the next update redraw. While the component is enabled,
 * StudioUpdateManager runs the update every 0.05 seconds, and the update does nothing while the
 * score is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using Google2u;
using Studio;
using DG.Tweening;
// ReSharper disable once RedundantUsingDirective

public class GameplayScoreBoard : MonoBehaviour, IUpdate {

    #region Fields and Properties -- Score Board related

    public GameplayController controller;
    public StudioText scoreText;
    /// <summary>
    /// The x offset that a score equal to total maps to.
    /// </summary>
    private const float STAR_X_POS_END = 473;

    public GameObject[] StarTargetFlags;
    public Sprite fillStar;
    public Sprite emptyStar;
    public ProgressBar_Controller progressBar;

    /// <summary>
    /// Indices 0 to 2 are read directly, so this needs at least three targets, in ascending order.
    /// </summary>
    private int[] StarTargetScores
    {
        get { return controller.starTargets; }
    }

    private int CurrentScore
    {
        get { return controller.currentScore; }
    }

    #endregion

    public void Initialize()
    {
        prevScore = -1;

        // The 1.05 factor keeps the top target short of the bar's end. For targets 1000, 2000 and
        // 4000, total is 4200, and the first two flags sit at about 113 and 225.
        var total = StarTargetScores[2] * 1.05f;

        var rectTr = StarTargetFlags[0].GetComponent<RectTransform>();
        rectTr.anchoredPosition 
            = new Vector2((StarTargetScores[0]) / total * STAR_X_POS_END, rectTr.anchoredPosition.y);


        rectTr = StarTargetFlags[1].GetComponent<RectTransform>();
        rectTr.anchoredPosition
            = new Vector2((StarTargetScores[1]) / total * STAR_X_POS_END, rectTr.anchoredPosition.y);


        rectTr = StarTargetFlags[2].GetComponent<RectTransform>();
        // The third flag is pinned at a fixed x instead of a scaled one.
        rectTr.anchoredPosition
            = new Vector2(449, rectTr.anchoredPosition.y);

        
        progressBar.CurValue = 0;
        progressBar.MaxRange = StarTargetScores[2];

        // Clears every star first; the next loop then marks the stars that CurrentScore has
        // already earned.
        for (var i = 0; i < 3; ++i)
        {
            starsUnlocked[i] = false;
            StarTargetFlags[i].GetComponent<Image>().sprite = emptyStar;
            StarTargetFlags[i].GetComponent<Animation>().Stop();
        }

        for (var i = 0; i < starsUnlocked.Length; ++i)
        {
            // A score equal to a target earns that star, as the saved stars count it.
            var currentStarUnlocked = CurrentScore >= StarTargetScores[i];
            starsUnlocked[i] = currentStarUnlocked;
            StarTargetFlags[i].GetComponent<Image>().sprite = currentStarUnlocked ? fillStar : emptyStar;
            // An earned flag is tilted and keeps its y; an unearned flag stands upright and drops
            // to -3.7.
            StarTargetFlags[i].transform.localEulerAngles = currentStarUnlocked ? new Vector3(0, 0, -19.716f) : Vector3.zero;
            var rectTransform = StarTargetFlags[i].GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentStarUnlocked ? rectTransform.anchoredPosition.y : -3.7f);
            StarTargetFlags[i].GetComponent<Animation>().Stop();
        }
    }

	#region Editor & General

	/// <summary>
	/// -1 differs from any non-negative score, so the first update after Initialize redraws.
	/// </summary>
	int prevScore = -1;
    private bool[] starsUnlocked = new bool[3];
    


	/// <summary>
	/// Holds the handle returned by Register; it is passed to DeRegister on disable and replaced by
	/// DeRegister's result.
	/// </summary>
	private int? updaterIndex;
	protected void OnEnable()
	{
		updaterIndex = StudioUpdateManager.Register(this,0.05f,true);
	}
	protected void OnDisable()
	{
		updaterIndex = StudioUpdateManager.DeRegister(updaterIndex);
	}

    void IUpdate.StudioUpdate()
    {
        if (CurrentScore != prevScore)
        {
            for (int i = 0; i < starsUnlocked.Length; ++i)
            {
                // Each star unlocks once, and its flag animation plays only on that transition,
                // never in Initialize, which stops the animations.
                if (!starsUnlocked[i] && (CurrentScore >= StarTargetScores[i]))
                {
                    starsUnlocked[i] = true;
                    StarTargetFlags[i].GetComponent<Animation>().Play();
                    if (fillStar != null)
                        StarTargetFlags[i].GetComponent<Image>().sprite = fillStar;
                }
            }

            prevScore = CurrentScore;
            progressBar.CurValue = CurrentScore;
            scoreText.Set(CurrentScore.ToString());
        }
    }

	#endregion
}
