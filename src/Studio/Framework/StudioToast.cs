namespace Studio
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// A short message over the screen that hides itself after a while (real time). ShowMog shows
    /// it the same way.
    /// </summary>
    public class StudioToast : StudioSingletonSafe<StudioToast>
    {
        public GameObject panel;
        public StudioText message;

        Coroutine hiding;

        public bool IsVisible
        {
            get { return panel.activeSelf; }
        }

        public void Show(string text, float duration = 2f)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            message.Set(text);
            panel.SetActive(true);
            if (hiding != null)
            {
                StopCoroutine(hiding);
            }
            hiding = StartCoroutine(HideAfter(duration));
        }

        public void ShowMog(string text, float duration = 2f)
        {
            Show(text, duration);
        }

        IEnumerator HideAfter(float duration)
        {
            yield return new WaitForSecondsRealtime(duration);
            panel.SetActive(false);
            hiding = null;
        }
    }
}
