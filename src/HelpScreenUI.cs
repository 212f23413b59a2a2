/*
 * Shows the help screen, creating its content lazily. The first Show loads the HelpScreenContent
 * prefab from Resources, parents it here and keeps its HelpScreenUIContent, which then fills and
 * opens the requested tab.
 */
using UnityEngine;
using Studio;

public class HelpScreenUI : StudioSingletonSafe<HelpScreenUI>
{
    public enum TabType
    {
        BALLS
    }

    public HelpScreenUIContent content;
    string resourceName = "HelpScreenContent";

    public void Show(TabType tab)
    {
        Check();
        content.Show(tab);
    }

    private void Check()
    {
        if (content == null)
        {
            // Runs again whenever the content object has been destroyed, because Unity then
            // compares it equal to null. The prefab's root must carry HelpScreenUIContent.
            var resource = Instantiate(Resources.Load(resourceName)) as GameObject;
            resource.transform.SetParent(transform, false);
            // The name is reset so the instance does not carry Unity's "(Clone)" suffix.
            resource.name = resourceName;
            content = resource.GetComponent<HelpScreenUIContent>();
        }
    }
}
