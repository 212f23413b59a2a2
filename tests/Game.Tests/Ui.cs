using Studio;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// Builds the pieces of UI that the scenes and prefabs would hold.
    /// </summary>
    public static class Ui
    {
        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static StudioText Text(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Text>();
            return go.AddComponent<StudioText>();
        }

        public static Button Button(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            Text(go, "Label");
            return button;
        }

        /// <summary>The dialog prefab under the scene's StudioDialog.</summary>
        public static StudioDialog Dialogs()
        {
            GameObject prefab = StandIn.Engine.Prefab(() =>
            {
                var panel = new GameObject("Dialog");
                StudioDialogButton dialog = panel.AddComponent<StudioDialogButton>();
                dialog.titleText = Text(panel, "Title");
                dialog.messageText = Text(panel, "Message");
                dialog.buttonTemplate = Button(Child(panel, "Buttons"), "Button");
                return panel;
            });
            return StandIn.Engine.Build(() =>
            {
                StudioDialog dialogs = new GameObject("PopupCanvas").AddComponent<StudioDialog>();
                dialogs.dialogPrefab = prefab.GetComponent<StudioDialogButton>();
                return dialogs;
            });
        }
    }
}
