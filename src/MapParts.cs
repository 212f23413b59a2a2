using System;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

/// <summary>
/// The map's drag scroller: scrollPosition is where the player dragged the map to (in hundredths
/// of a unit). Enabled is off while something on the map holds the scroll, such as an opening gate.
/// </summary>
public class TouchScroller : MonoBehaviour
{
    public static bool Enabled = true;
    public static bool EnableFlip;
    public static Func<bool> IsEnabled = () => Enabled;

    public Vector2 scrollPosition;
}

/// <summary>
/// Holds the map's scroll while it is enabled, as a panel over the map does.
/// </summary>
public class DisableTouchScroller : MonoBehaviour
{
    void OnEnable()
    {
        TouchScroller.Enabled = false;
    }

    void OnDisable()
    {
        TouchScroller.Enabled = true;
    }
}

/// <summary>
/// Moves its object to each place it is sent, one move after another.
/// </summary>
public class MovingQueue : MonoBehaviour
{
    readonly Queue<KeyValuePair<Vector3, float>> moves = new Queue<KeyValuePair<Vector3, float>>();
    bool moving;

    public void moveTo(Vector3 position, float time)
    {
        moves.Enqueue(new KeyValuePair<Vector3, float>(position, time));
        if (!moving)
        {
            Next();
        }
    }

    void Next()
    {
        if (moves.Count == 0)
        {
            moving = false;
            return;
        }
        moving = true;
        KeyValuePair<Vector3, float> move = moves.Dequeue();
        LeanTween.move(gameObject, move.Key, move.Value).setOnComplete(Next);
    }
}

/// <summary>
/// Runs the map's unlock animations (a gate opening, a reward box) one at a time. Each one is given
/// the action to call when it is over; the level marker moves only once none is left.
/// </summary>
public class ShowAdPopup : StudioSingletonScene<ShowAdPopup>
{
    readonly Queue<Action> unlocks = new Queue<Action>();
    bool unlocking;

    public Func<bool> CanMoveLevelIndicator;

    protected override void Awake()
    {
        base.Awake();
        CanMoveLevelIndicator = () => !unlocking && unlocks.Count == 0;
    }

    public Action SetUnlockingFunction(Action unlock)
    {
        unlocks.Enqueue(unlock);
        return UnlockDone;
    }

    void Update()
    {
        if (!unlocking && unlocks.Count > 0)
        {
            unlocking = true;
            unlocks.Dequeue()();
        }
    }

    void UnlockDone()
    {
        unlocking = false;
    }
}

/// <summary>
/// Makes the map's level buttons and reward boxes from the prefabs the map scene gives it.
/// </summary>
public class BranchPairSetup : MonoBehaviour
{
    public static BranchPairSetup Instance { get; private set; }

    public GameObject levelButtonPrefab;
    public GameObject MapAchievementBoxPrefab;

    static readonly List<GameObject> spawned = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A new level button; its holder is the object to place on the map.
    /// </summary>
    public SelectLevel SpawnLevelButton(int id)
    {
        GameObject button = Instantiate(levelButtonPrefab);
        button.name = "Level " + id;
        button.SetActive(true);
        spawned.Add(button);
        return button.GetComponentInChildren<SelectLevel>(true);
    }

    /// <summary>
    /// Forgets the buttons of the map that is being left.
    /// </summary>
    public static void ResetAllValue()
    {
        spawned.Clear();
    }
}

/// <summary>
/// The notice shown past the last level.
/// </summary>
public class ComingSoonButton : MonoBehaviour
{
    public static void ShowComingSoonDialog()
    {
        StudioSingletonSafe<StudioDialog>.Instance.Show(TextStrings.Get(rowIds.ID_COMING_SOON), TextStrings.Get(rowIds.ID_COMING_SOON), null, false, StudioSingletonSafe<SpriteLoader>.Instance.others.comingSoon);
    }
}
