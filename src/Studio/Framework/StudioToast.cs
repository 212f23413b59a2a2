namespace Studio
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// A short message over the screen that hides itself after a while (real time). ShowMog is the
    /// same message in the toast's second style.
    /// </summary>
    public class StudioToast : StudioSingletonSafe<StudioToast>
    {
        public GameObject panel;
        public StudioText message;
        public GameObject mogPanel;
        public StudioText mogMessage;

        Coroutine hiding;

        public bool IsVisible
        {
            get { return panel.activeSelf || (mogPanel != null && mogPanel.activeSelf); }
        }

        public void Show(string text, float duration = 2f)
        {
            Present(panel, message, text, duration);
        }

        public void ShowMog(string text, float duration = 2f)
        {
            Present(mogPanel != null ? mogPanel : panel, mogMessage != null ? mogMessage : message, text, duration);
        }

        void Present(GameObject shownPanel, StudioText shownText, string text, float duration)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            shownText.Set(text);
            shownPanel.SetActive(true);
            if (hiding != null)
            {
                StopCoroutine(hiding);
            }
            hiding = StartCoroutine(HideAfter(shownPanel, duration));
        }

        IEnumerator HideAfter(GameObject shownPanel, float duration)
        {
            yield return new WaitForSecondsRealtime(duration);
            shownPanel.SetActive(false);
            hiding = null;
        }
    }
}
