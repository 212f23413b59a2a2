using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The continue menu of a level out of shots: more shots for gems, each continue dearer than the
/// last, or give up.
/// </summary>
public class ContinueUI : MonoBehaviour
{
    public StudioText priceText;
    public Button continueButton;
    public Button giveUpButton;

    int continues;

    void Awake()
    {
        continueButton.onClick.AddListener(ContinueClicked);
        giveUpButton.onClick.AddListener(GiveUpClicked);
    }

    void OnEnable()
    {
        priceText.Set(Price.ToString());
    }

    public void LevelStarted()
    {
        continues = 0;
    }

    public int Price
    {
        get { return Mathf.Min(AppConfig.ContinueCost[Mathf.Min(continues, AppConfig.ContinueCost.Length - 1)], AppConfig.MAX_CONTINUE_COST); }
    }

    public void ContinueClicked()
    {
        if (StudioSingleton<ItemManager>.Instance.TrySpendGems(Price, ReasonLabel.Unknown))
        {
            continues++;
            StudioSingletonScene<GameplayController>.Instance.Continue();
        }
        else
        {
            StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Continue");
        }
    }

    public void GiveUpClicked()
    {
        StudioSingletonScene<GameplayController>.Instance.GiveUp();
    }
}

/// <summary>
/// The frost over the loading screen; Reset clears it for the next loading.
/// </summary>
public class FrostOverlay : MonoBehaviour
{
    public static FrostOverlay Instance { get; private set; }

    public Image frost;

    void Awake()
    {
        Instance = this;
    }

    public void ResetFrostOverlay()
    {
        if (frost != null)
        {
            frost.color = new Color(1f, 1f, 1f, 0f);
        }
    }
}

/// <summary>
/// A tab of the themes screen: it shows as selected while its tab is, and a tap selects it.
/// </summary>
public class TabButton : MonoBehaviour
{
    public ThemeUI.TabType myType;
    public GameObject selectedMark;

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => GetComponentInParent<ThemeUI>().TabClicked(myType));
        }
    }

    public void TabValueChanged(ThemeUI.TabType selected)
    {
        if (selectedMark != null)
        {
            selectedMark.SetActive(selected == myType);
        }
    }
}

/// <summary>
/// One line of a scrolling help list: a header, or a picture with its text.
/// </summary>
public class ScrollableItem
{
    public bool isHeader;
    public bool isUnlock;
    public Sprite sprite;
    public string text;
}

/// <summary>
/// Lays out a list of ScrollableItems from the header and item templates.
/// </summary>
public class ScrollableItemsManager : MonoBehaviour
{
    public Transform content;
    public GameObject headerTemplate;
    public GameObject itemTemplate;

    readonly List<GameObject> shown = new List<GameObject>();

    public void _Show(List<ScrollableItem> items)
    {
        foreach (GameObject old in shown)
        {
            Destroy(old);
        }
        shown.Clear();
        headerTemplate.SetActive(false);
        itemTemplate.SetActive(false);
        foreach (ScrollableItem item in items)
        {
            GameObject line = Instantiate(item.isHeader ? headerTemplate : itemTemplate, content);
            line.SetActive(true);
            line.GetComponentInChildren<StudioText>(true).Set(item.text);
            Image image = line.GetComponentInChildren<Image>(true);
            if (image != null && item.sprite != null)
            {
                image.sprite = item.sprite;
            }
            shown.Add(line);
        }
    }
}

/// <summary>
/// An on/off switch: a tap flips it and tells its listeners.
/// </summary>
public class CustomToggle : MonoBehaviour
{
    public GameObject onImage;
    public GameObject offImage;
    public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();

    public bool isOn { get; private set; }

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => SetToggle(!isOn, true));
        }
    }

    public void SetToggle(bool value, bool notify)
    {
        isOn = value;
        if (onImage != null)
        {
            onImage.SetActive(value);
        }
        if (offImage != null)
        {
            offImage.SetActive(!value);
        }
        if (notify)
        {
            onValueChanged.Invoke(value);
        }
    }
}
