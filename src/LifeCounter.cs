/*
 * Keeps a text label showing the player's life count in step with ItemManager, redrawing on enable
 * and whenever ItemManager.LifeChanged fires, and triggers an optional PrefabSpawner burst when
 * lives increase.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(StudioText))]
public class LifeCounter : MonoBehaviour
{
    StudioText label;
    int currentLife = 0;
    public PrefabSpawner spawner;
    public bool showTotal;

    void Awake()
    {
        label = GetComponent<StudioText>();
        // Removing before adding keeps a single subscription for this instance.
        ItemManager.LifeChanged -= LifeChanged;
        ItemManager.LifeChanged += LifeChanged;
    }

    void OnEnable()
    {
        Set();
    }
   
    void OnDestroy()
    {
        ItemManager.LifeChanged -= LifeChanged;
    }

    void LifeChanged()
    {
        if (currentLife != ItemManager.Lifes)
        {
            if (spawner != null)
            {
                if(ItemManager.Lifes > currentLife)
                {
                    // Burst size is twice the gain clamped to 3..10: gaining 1 life gives 3,
                    // gaining 4 gives 8, gaining 6 gives 10.
                    spawner.maxLife = Mathf.Clamp(2 * (ItemManager.Lifes - currentLife), 3, 10);

                    spawner.Spawn();
                }
            }

            Set();
        }
    }

    void Set()
    {
        if (label != null && ItemManager.HasInstance)
        {
            // currentLife is updated here, so it becomes the baseline for the next comparison in
            // LifeChanged.
            currentLife = ItemManager.Instance.GetLife();

            if(showTotal)
            {
                label.Set(currentLife + "/" + ItemManager.CapOfLife);
            }
            else
            {
                label.Set(currentLife.ToString());
            }
        

            // Infinite life overrides either text with an empty label.
            if (ItemManager.Instance.HasInfiniteLife)
                label.Set(string.Empty);
        }
    }
}
