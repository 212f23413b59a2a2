/*
 * Hosts the language picker. The first Show loads the LanguageUIContent prefab from Resources,
 * parents it here keeping its local transform, and caches it; later calls reuse that instance.
 * Close does nothing before the first Show.
 */
using Studio;
using SA.Common.Pattern;
using UnityEngine;

public class LanguagePopup : StudioSingletonSafe<LanguagePopup>
{
    private LanguageUIContent content;
    private string resourceName = "LanguageUIContent";

    public void Show()
    {
        if(content == null)
        {
            StudioLog.Info("Initiating Language UI");
            GameObject go = Instantiate(Resources.Load(resourceName)) as GameObject;
            go.name = resourceName;
            go.transform.SetParent(transform, false);
            content = go.GetComponent<LanguageUIContent>();
        }
        content.Show();
    }

    public void Close()
    {
        if(content != null)
        {
            content.Close();
        }
    }
}
