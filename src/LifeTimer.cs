/*
 * Refreshes the life display on every StudioUpdate tick from ItemManager and StudioEventManager.
 * With infinite life it shows the remaining infinite time and either swaps the heart sprite or
 * writes ∞. Otherwise it shows the count, and while lives are below the cap it shows the
 * EVENT_LIFE_TIMER countdown and grants every life that event reports as ready. isFull remembers
 * that the cap was reached so the event is reset once lives drop below it again.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;
using rowIds = Google2u.Localization.rowIds;

public class LifeTimer : StudioUpdater
{
    public StudioText lifeCountText;
    public UnicodeManualText lifeTimerText;

    public Image heartIcon;
    public Image infiniteImg;

    public Sprite normalIcon;
    public Sprite infiniteIcon;

    string EVENT_LIFE_TIMER { get { return ItemManager.EVENT_LIFE_TIMER; } }
 

    const string INFINITY = "∞";

    bool isFull = false;

   

    void AddLifesFromTimer() //track life timer event
    {
        // Lives are granted only when UnbiasedTime exists and reports its time as updated; before
        // that, ready lives wait for a later tick.
        if (UnbiasedTime.Instance != null)
        {
            if (UnbiasedTime.Instance.IsTimeUpdated())
            {
                int readyCount = StudioEventManager.Instance.GetReadyCount(EVENT_LIFE_TIMER);
                if (readyCount > 0)
                {
                    // Several intervals may have passed while the game was away, so all ready
                    // lives are added at once and the timer starts again.
                    ItemManager.Instance.AddLife(readyCount, true);
                }

            }
        }
    }



    protected override void StudioUpdate()
    {
        base.StudioUpdate();

        if (ItemManager.Instance.HasInfiniteLife)
        {
            lifeTimerText.SetPlain((ItemManager.Instance.GetInfiniteTimeRemaining()).ToStudioString());

            // The icon swap needs both the heart image and the infinite sprite; without them the
            // count text shows ∞ instead.
            if (heartIcon != null && infiniteIcon != null) //use infinite icon 
            {
                if (infiniteImg != null)
                    infiniteImg.gameObject.SetActive(true);

                heartIcon.sprite = infiniteIcon;
                
                if (lifeCountText != null)
                    lifeCountText.Set(string.Empty);
            }
            else if (lifeCountText != null)
            {
                lifeCountText.Set(INFINITY);
            }

            
        }

        else
        {
            if (heartIcon != null && normalIcon != null)
            {
                heartIcon.sprite = normalIcon;
            }

            if (lifeCountText != null)
            {
                lifeCountText.Set((ItemManager.Instance.GetLife()).ToString());

                if (infiniteImg != null)
                    infiniteImg.gameObject.SetActive(false);

            }


            // At the cap the localized full text replaces the countdown and no lives are read from
            // the event.
            if (ItemManager.Instance.IsLifeFull())
            {
                lifeTimerText.SetUnicode(TextStrings.Get(rowIds.ID_FULL));
                isFull = true;
            }
            else
            {
                // The first tick below the cap after being full resets EVENT_LIFE_TIMER, and this
                // happens before AddLifesFromTimer reads the ready count.
                if (isFull)
                {
                    isFull = false;
                    StudioEventManager.Instance.ResetEvent(EVENT_LIFE_TIMER);
                }

                AddLifesFromTimer();

                lifeTimerText.SetPlain((StudioEventManager.Instance.GetTimeRemaining(EVENT_LIFE_TIMER)).ToStudioString());
            }
        }

     

    }
}
