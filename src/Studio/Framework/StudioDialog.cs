using System;
using Studio;
using UnityEngine;

/// <summary>
/// Shows the game's dialogs: each Show makes a dialog from dialogPrefab with one button per label
/// and gives it back, so the caller learns through Closed which button closed it.
/// </summary>
public class StudioDialog : StudioSingletonSafe<StudioDialog>
{
    public StudioDialogButton dialogPrefab;

    public StudioDialogButton Show(string message, string title, string[] buttons = null, bool isModal = false, Sprite icon = null, TweenMe.ShowEffect effect = TweenMe.ShowEffect.Scale0to1, StudioPivot pivot = StudioPivot.None, string source = "", bool stopTime = false)
    {
        StudioLog.Dbg("Dialog " + source + ": " + title);
        StudioDialogButton dialog = Instantiate(dialogPrefab, transform);
        dialog.Set(message, title, buttons, isModal, icon, pivot, stopTime);
        return dialog;
    }

    /// <summary>
    /// A notice headed by the caption, or by the title when one is given; with showCancel it has a
    /// cancel button beside the OK button.
    /// </summary>
    public StudioDialogButton Show(string message, string caption, string title, bool showCancel = false, TweenMe.ShowEffect effect = TweenMe.ShowEffect.Scale0to1)
    {
        StudioDialogButton dialog = Instantiate(dialogPrefab, transform);
        dialog.Set(message, title ?? caption, showCancel ? new[] { dialog.okLabel, dialog.cancelLabel } : null, false, null, StudioPivot.None, false);
        return dialog;
    }

    /// <summary>
    /// A product to buy: its one button is labelled with the price, which Closed reports when
    /// tapped; the back key cancels it. The footnote tells the free gems added.
    /// </summary>
    public StudioDialogButton ShowBuy(Sprite icon, string title, string message, string buyText, BillingManager.Currency reward, string freeCount, bool footnote, StudioPivot pivot, string footnoteText)
    {
        string text = message;
        if (footnote)
        {
            text += "\n+" + freeCount + " " + footnoteText;
        }
        return Show(text, title, new[] { buyText }, false, icon, TweenMe.ShowEffect.Scale0to1, pivot, "Buy." + title, false);
    }

    /// <summary>
    /// A pack to buy, with what it holds listed under its description.
    /// </summary>
    public StudioDialogButton ShowBuyPack(SeasonalPackManager.PackType pack, Sprite icon, string message, BillingManager.Currency reward, string title, string buyText, StudioPivot pivot)
    {
        string text = message + "\n" + reward.Gold + " " + TextStrings.Get(Google2u.Localization.rowIds.ID_GOLD)
            + ", " + reward.Life + " " + TextStrings.Get(Google2u.Localization.rowIds.ID_LIVES)
            + ", " + reward.Bomb + " " + TextStrings.Get(Google2u.Localization.rowIds.ID_BOMB)
            + ", " + reward.Magic + " " + TextStrings.Get(Google2u.Localization.rowIds.ID_MAGIC);
        return Show(text, title, new[] { buyText }, false, icon, TweenMe.ShowEffect.Scale0to1, pivot, "BuyPack." + pack, false);
    }

    public StudioDialogButton ShowExitDialog(string message, string title, string yes, string no, bool isModal, Sprite icon)
    {
        return Show(message, title, new[] { yes, no }, isModal, icon);
    }
}

namespace Studio
{
    using System.Collections.Generic;
    using UnityEngine.UI;

    /// <summary>
    /// A shown dialog that tells who subscribes which button closed it.
    /// </summary>
    public interface IStudioDialog
    {
        void SubscribeClosed(Action<string> closed);
    }

    /// <summary>
    /// One shown dialog: title, message, icon and a button per label, made from the template
    /// button. A tap closes it and raises Closed with the button's label; the back key closes a
    /// dialog that isn't modal and raises Closed with null.
    /// </summary>
    public class StudioDialogButton : MonoBehaviour, IStudioDialog, IEscape
    {
        public StudioText titleText;
        public StudioText messageText;
        public Image iconImage;
        public Button buttonTemplate;
        public string okLabel = "OK";
        public string cancelLabel = "Cancel";

        public event Action<string> Closed;

        readonly List<Button> buttons = new List<Button>();
        bool isModal;
        bool stoppedTime;
        bool closed;

        public void SubscribeClosed(Action<string> closedAction)
        {
            Closed += closedAction;
        }

        public void Set(string message, string title, string[] labels, bool modal, Sprite icon, StudioPivot pivot, bool stopTime)
        {
            isModal = modal;
            titleText.Set(title ?? string.Empty);
            messageText.Set(message ?? string.Empty);
            if (iconImage != null)
            {
                iconImage.gameObject.SetActive(icon != null);
                iconImage.sprite = icon;
            }
            if (!pivot.IsNone())
            {
                GetComponent<RectTransform>().pivot = pivot.ToVector2();
            }
            buttonTemplate.gameObject.SetActive(false);
            foreach (string label in labels ?? new[] { okLabel })
            {
                Button button = Instantiate(buttonTemplate, buttonTemplate.transform.parent);
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<StudioText>().Set(label);
                string pressed = label;
                button.onClick.AddListener(() => Close(pressed));
                buttons.Add(button);
            }
            if (stopTime)
            {
                stoppedTime = true;
                StudioSingleton<TimeScalor>.Instance.StopTime();
            }
            StudioEscape.Instance.Add(this);
            TweenMe tween = GetComponent<TweenMe>();
            if (tween != null)
            {
                tween.Show(null);
            }
        }

        public IList<Button> Buttons
        {
            get { return buttons; }
        }

        public void Escaped()
        {
            if (!isModal)
            {
                Close(null);
            }
        }

        void Close(string label)
        {
            if (closed)
            {
                return;
            }
            closed = true;
            if (StudioEscape.HasInstance)
            {
                StudioEscape.Instance.Remove(this);
            }
            if (stoppedTime)
            {
                StudioSingleton<TimeScalor>.Instance.StartTime();
            }
            Destroy(gameObject);
            if (Closed != null)
            {
                Closed(label);
            }
        }
    }
}
