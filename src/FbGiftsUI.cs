/*
 * Lists pending Facebook app requests as gift items that the player can accept or answer. On each
 * load and each enable, it filters the cached requests by age, completion, state, uniqueness and a
 * per-sender cooldown, then fills a pool of item views. Accepting an item awards a gem or life
 * reward, or sends a gift back. The request is then recorded as completed and deleted. Completed
 * ids are read from obscured prefs in Awake and written back in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Studio;

[System.Obsolete("No gifts from BBP onwards. Only is Blossom and BSM")]
public class FbGiftsUI : MonoBehaviour
{
    /// <summary>
    /// Minimum hours between two handled requests with the same object, action and sender;
    /// ValidTimedRequest checks it.
    /// </summary>
    public const int GIFT_GAP_HOURS = 10; // hours
    /// <summary>
    /// IsValidGiftRequest deletes and rejects requests older than this.
    /// </summary>
    public const int GIFT_EXPIRY_HOURS = 168; // 7 days

    /// <summary>
    /// Matched against a request's object id to choose the reward type and which gift is sent back.
    /// </summary>
    const string GEM_GIFT_OBJECT_ID = "YOUR_FB_GEM_GIFT_OBJECT_ID";
    const string LIFE_GIFT_OBJECT_ID = "YOUR_FB_LIFE_GIFT_OBJECT_ID";

    public GameObject noGifts;
    public Transform prefabParent;
    public FbGiftItem giftItemPrefab;
    public Transform acceptParent;
    public Transform sendParent;
    public Animation giftButtonAnimator; // gift button animation
    /// <summary>
    /// Requests that passed every filter on the last load; entry i is shown by giftItemList[i].
    /// </summary>
    List<FB_AppRequest> pendingValidRequest = new List<FB_AppRequest>();

    const string PP_KEY_COMPLETED_REQUESTS = "FbGiftsUI.CompletedRequests";
    /// <summary>
    /// Ids of handled requests, so they stay filtered out on later loads even if they still appear
    /// in AppRequests.
    /// </summary>
    HashSet<string> completedRequests = new HashSet<string>();

    /// <summary>
    /// Pool of spawned item views. It only grows, and entries beyond the pending count are hidden.
    /// </summary>
    List<FbGiftItem> giftItemList = new List<FbGiftItem>();

    #region MONOBEHAVIOUR

    private void Awake()
    {
        // Unsubscribing first keeps a single subscription of this handler.
        SPFacebook.OnAppRequestsLoaded -= OnAppRequestsLoaded;
        SPFacebook.OnAppRequestsLoaded += OnAppRequestsLoaded;

        // Falls back to an empty set when nothing has been stored yet.
        completedRequests = StudioJsonConvert.DeserializeObscuredPrefs<HashSet<string>>(PP_KEY_COMPLETED_REQUESTS, new HashSet<string>());

        // Clones made from the inactive prefab also start inactive; InitializeUI activates the
        // ones in use.
        giftItemPrefab.gameObject.SetActive(false);
        noGifts.SetActive(false);
    }

    private void OnEnable()
    {
        // Rebuilds from the requests already cached, without waiting for a new load event.
        OnAppRequestsLoaded(null);
    }

    private void OnDestroy()
    {
        // Saves the completed ids as JSON and cancels any pending Reload call tied to this object.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_COMPLETED_REQUESTS, StudioJsonConvert.SerializeObject(completedRequests));
        LeanTween.cancel(gameObject);
        SPFacebook.OnAppRequestsLoaded -= OnAppRequestsLoaded;
    }

    #endregion

    private void OnAppRequestsLoaded(FB_Result dummy)
    {
        // Rebuilt from scratch on each load. IsUniqueGiftRequest compares against requests already
        // added in this pass, so the first of a duplicate group wins.
        pendingValidRequest.Clear();
        foreach (var req in SPFacebook.Instance.AppRequests)
        {
            if (IsValidGiftRequest(req))
            {
                // IsValidGiftRequest runs first; besides rejecting, it deletes expired requests.
                if (IsUniqueGiftRequest(req) && ValidTimedRequest(req))
                    pendingValidRequest.Add(req);
            }
        }
        CheckAnimator();
        InitializeUI();
    }

    /// <summary>
    /// Plays the gift button animation while any request is pending and stops it otherwise.
    /// </summary>
    public void CheckAnimator()
    {
        if (giftButtonAnimator != null)
        {
            if (pendingValidRequest.Count > 0)
            {
                giftButtonAnimator.Play();
            }
            else
            {
                giftButtonAnimator.Stop();
            }
        }
    }

    // returns false if not gifted or completed
    bool IsValidGiftRequest(FB_AppRequest request)
    {
        // Checking has a side effect. For example, a request created 200 hours ago exceeds 168, so
        // it is deleted here as well as rejected.
        if (System.DateTime.UtcNow.Subtract(request.CreatedTime).TotalHours > GIFT_EXPIRY_HOURS)
        {
            request.Delete();
            return false;
        }
        else if (completedRequests.Contains(request.Id))
        {
            return false;
        }

        // Also requires an object, because the uniqueness check and GetReward read Object.Id.
        return request.State == FB_AppRequestState.NOT_RESPONDED && request.Object != null;
    }

    // gift from single user per item once.
    bool IsUniqueGiftRequest(FB_AppRequest request)
    {
        foreach (FB_AppRequest req in pendingValidRequest)
        {
            // A request duplicates one already kept when sender, action type and object id all
            // match.
            if (req.FromId == request.FromId && req.ActionType == request.ActionType && req.Object.Id == request.Object.Id && req.State == FB_AppRequestState.NOT_RESPONDED)
                return false;
        }

        return true;
    }

    string GetRequestKey(FB_AppRequest request)
    {
        // Key for the cooldown timestamp, built as object id, action and sender joined by hyphens.
        return request.Object.Id + "-" + request.ActionType + "-" + request.FromId;
    }

    bool ValidTimedRequest(FB_AppRequest request)
    {
        // With no stored date, MinValue makes the age enormous, so the first request passes. A
        // pair stamped 4 hours ago fails the 10-hour gap.
        return System.DateTime.UtcNow.Subtract(StudioObscuredPrefs.GetDate(GetRequestKey(request), System.DateTime.MinValue)).TotalHours > GIFT_GAP_HOURS;
    }

    void SpawnGiftItems(int requests)
    {
        // Only grows the pool. With 5 views and 3 requests nothing spawns; with 5 views and 8
        // requests, 3 are added.
        if (requests <= giftItemList.Count)
            return;

        int toSpawn = requests - giftItemList.Count;
        for (int i = 0; i < toSpawn; i++)
        {
            var item = Instantiate<FbGiftItem>(giftItemPrefab);
            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            item.transform.SetParent(prefabParent, false);
            giftItemList.Add(item);
        }
    }

    void InitializeUI()
    {
        SpawnGiftItems(pendingValidRequest.Count);
        sendParent.gameObject.SetActive(false);
        acceptParent.gameObject.SetActive(false);

        foreach (var item in giftItemList)
            item.gameObject.SetActive(false);

        bool toSend = false, toAccept = false;
        // Indexing giftItemList by i relies on SpawnGiftItems having just made the pool at least
        // this large.
        for (int i = 0; i < pendingValidRequest.Count; i++)
        {
            giftItemList[i].Initialize(pendingValidRequest[i], AcceptRequest);
            giftItemList[i].gameObject.SetActive(true);

            if (pendingValidRequest[i].ActionType == FB_RequestActionType.SEND)
                toSend = true;
            if (pendingValidRequest[i].ActionType == FB_RequestActionType.ACCEPT)
                toAccept = true;
        }

        sendParent.gameObject.SetActive(toSend);
        acceptParent.gameObject.SetActive(toAccept);
        // The empty message shows only when no pending request is of type SEND or ACCEPT.
        noGifts.SetActive(!(toSend || toAccept));
    }

    public void AwardGift(FB_AppRequest req)
    {
        //give Gift to user
        GiftManager.GiftReward reward = GetReward(req);
        GiftManager.Instance.GiveGift(reward);
    }

    GiftManager.GiftReward GetReward(FB_AppRequest req)
    {
        if (req.Object.Id == GEM_GIFT_OBJECT_ID)
            return new GiftManager.GiftReward(GiftManager.GiftType.GEMS, AppConfig.FB_GIFT_GEM_GIFT_VALUE, ReasonLabel.FbGifts);

        if (req.Object.Id == LIFE_GIFT_OBJECT_ID)
            return new GiftManager.GiftReward(GiftManager.GiftType.LIFE, AppConfig.FB_GIFT_LIFE_GIFT_VALUE, ReasonLabel.FbGifts);

        // Unknown object ids fall back to a gem reward.
        return new GiftManager.GiftReward(GiftManager.GiftType.GEMS, AppConfig.FB_GIFT_GEM_GIFT_VALUE, ReasonLabel.FbGifts);
    }

    /// <summary>
    /// Re-checks validity before acting. SEND requests return a gift and complete only if the
    /// result has no error and was not cancelled. ACCEPT requests award at once. The cooldown date
    /// is stamped as soon as validity passes, before any send result arrives.
    /// </summary>
    void AcceptRequest(FB_AppRequest req, System.Action<bool> onComplete = null)
    {
        if (!IsValidGiftRequest(req))
        {
            if (onComplete != null)
                onComplete.Invoke(false);
            return;
        }

        if (req.ActionType == FB_RequestActionType.SEND)
        {
            FbGiftManager.Instance.SendGift(req.Object.Id, req.FromId, (res) =>
            {
                bool result = string.IsNullOrEmpty(res.Error) && !res.Cancelled;
                if (onComplete != null)
                    onComplete.Invoke(result);
                if (result)
                {
                    CompleteRequest(req);
                }
            });
        }
        else if (req.ActionType == FB_RequestActionType.ACCEPT)
        {
            AwardGift(req);
            if (onComplete != null)
                onComplete.Invoke(true);
            CompleteRequest(req);
        }

        StudioObscuredPrefs.SetDate(GetRequestKey(req), System.DateTime.UtcNow);
    }

    public void AcceptAwardGifts()
    {
        // Awards every valid ACCEPT request in one batch. Unlike AcceptRequest, it does not stamp
        // cooldown dates, and it reloads only if something was awarded.
        List<GiftManager.GiftReward> list = new List<GiftManager.GiftReward>();
        foreach (FB_AppRequest req in pendingValidRequest)
        {
            if (req.ActionType == FB_RequestActionType.ACCEPT)
            {
                if (IsValidGiftRequest(req))
                {
                    list.Add(GetReward(req));
                    CompleteRequest(req);
                }
            }
        }
        if (list.Count > 0)
        {
            GiftUI.Instance.GiveGifts(list);
            Reload();
        }
    }

    public void AcceptSendGifts()
    {
        // Groups SEND requests by gift object so each kind goes out in one call to all senders.
        // Requests with any other object id are completed without sending anything.
        List<string> gems = new List<string>(), lifes = new List<string>();
        foreach (FB_AppRequest req in pendingValidRequest)
        {
            if (req.ActionType == FB_RequestActionType.SEND)
            {
                if (IsValidGiftRequest(req))
                {
                    if (req.Object.Id == GEM_GIFT_OBJECT_ID)
                        gems.Add(req.FromId);
                    else if (req.Object.Id == LIFE_GIFT_OBJECT_ID)
                        lifes.Add(req.FromId);
                    CompleteRequest(req);
                }
            }
        }

        if (gems.Count > 0)
            FbGiftManager.Instance.SendGift(GEM_GIFT_OBJECT_ID, gems.ToArray(), null);
        if (lifes.Count > 0)
            FbGiftManager.Instance.SendGift(LIFE_GIFT_OBJECT_ID, lifes.ToArray(), null);
        Reload();
    }

    // reduces memory usage & marks completed request
    void CompleteRequest(FB_AppRequest req)
    {
        // The id stays in completedRequests, which IsValidGiftRequest checks, and it is saved on
        // destroy.
        completedRequests.Add(req.Id);
        req.Delete();
    }

    void Reload(float delay = 1f)
    {
        // Bound to this GameObject so the cancel in OnDestroy drops it; the null check covers a
        // destroyed component.
        LeanTween.delayedCall(gameObject, delay, () =>
        {
            if (this != null)
                OnAppRequestsLoaded(null);
        });
    }
}
