namespace Studio
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Base of the game's buttons: a tap on the Button on the same object calls OnClick.
    /// </summary>
    public class StudioButtonBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
            Button uiButton = GetComponent<Button>();
            if (uiButton != null)
            {
                uiButton.onClick.RemoveListener(OnClick);
                uiButton.onClick.AddListener(OnClick);
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnClick()
        {
        }
    }

    /// <summary>
    /// A button that can't be tapped again for `time` seconds (real time, so a popup that stops
    /// time doesn't keep it locked) and calls the actions added to it on each tap.
    /// </summary>
    public class StudioButtonInteractable : StudioButtonBase
    {
        public float time = 0.5f;

        protected Button button;

        Action onClickActions;
        bool relockPending;

        public bool IsInteractable
        {
            get { return button != null && button.interactable; }
            set
            {
                if (button == null)
                {
                    button = GetComponent<Button>();
                }
                if (button != null)
                {
                    button.interactable = value;
                }
            }
        }

        public void AddOnClick(Action action)
        {
            onClickActions += action;
        }

        protected override void Awake()
        {
            base.Awake();
            button = GetComponent<Button>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The wait was cut short when the object was hidden.
            if (relockPending)
            {
                relockPending = false;
                IsInteractable = true;
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (time > 0f && gameObject.activeInHierarchy)
            {
                IsInteractable = false;
                relockPending = true;
                StartCoroutine(EnableAfter(time));
            }
            if (onClickActions != null)
            {
                onClickActions();
            }
        }

        IEnumerator EnableAfter(float seconds)
        {
            yield return new WaitForSecondsRealtime(seconds);
            relockPending = false;
            IsInteractable = true;
        }
    }

    /// <summary>
    /// An on/off button: each tap flips it.
    /// </summary>
    public class StudioToggle : StudioButtonInteractable
    {
        public bool isOn;

        public virtual void SetToggle(bool value)
        {
            isOn = value;
        }

        protected override void OnClick()
        {
            base.OnClick();
            SetToggle(!isOn);
        }
    }

    /// <summary>
    /// Something the back key can close.
    /// </summary>
    public interface IEscape
    {
        void Escaped();
    }

    /// <summary>
    /// A button that the back key presses while it is shown: the last one shown is the one
    /// StudioEscape passes the key to.
    /// </summary>
    public class StudioEscapeButton : StudioButtonInteractable, IEscape
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            StudioEscape.Instance.Add(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (StudioEscape.HasInstance)
            {
                StudioEscape.Instance.Remove(this);
            }
        }

        public void Escaped()
        {
            if (IsInteractable)
            {
                OnClick();
            }
        }
    }
}
