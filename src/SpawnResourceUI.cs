/*
 * On the first click, instantiates the prefab at resourcePath under parent, keeping its local
 * transform values; later clicks reactivate that same instance.
 */
using Studio;
using UnityEngine;

public class SpawnResourceUI : StudioButtonInteractable
{
    public Transform parent;
    public string resourcePath;
    private GameObject spawnedObj;
    protected override void OnClick()
    {
        base.OnClick();
        if(spawnedObj == null)
        {
            spawnedObj = Instantiate(Resources.Load(resourcePath)) as GameObject;
            spawnedObj.transform.SetParent(parent, false);
        }
        spawnedObj.SetActive(true);
    }
    private void OnDestroy()
    {
        // Unloads assets that are no longer referenced when this button is destroyed.
        Resources.UnloadUnusedAssets();
    }
}
