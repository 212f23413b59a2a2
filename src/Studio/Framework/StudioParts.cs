using UnityEngine;
using UnityEngine.UI;

namespace Studio
{
    /// <summary>
    /// Destroys its object `life` seconds after it starts.
    /// </summary>
    public class SelfDestroy : MonoBehaviour
    {
        public float life = 1f;

        void Start()
        {
            Destroy(gameObject, life);
        }
    }
}

/// <summary>
/// Spawns a copy of its prefab under itself, living `maxLife` seconds.
/// </summary>
public class PrefabSpawner : MonoBehaviour
{
    public GameObject prefab;
    public int maxLife = 3;

    public void Spawn()
    {
        GameObject spawned = Instantiate(prefab, transform);
        spawned.SetActive(true);
        spawned.AddComponent<Studio.SelfDestroy>().life = maxLife;
    }
}

/// <summary>
/// A bar filled to CurValue out of MaxRange.
/// </summary>
public class ProgressBar_Controller : MonoBehaviour
{
    public Image fill;

    int maxRange = 1;
    float curValue;

    public int MaxRange
    {
        get { return maxRange; }
        set { maxRange = value; Refresh(); }
    }

    public float CurValue
    {
        get { return curValue; }
        set { curValue = value; Refresh(); }
    }

    void Refresh()
    {
        if (fill != null)
        {
            fill.fillAmount = maxRange > 0 ? Mathf.Clamp01(curValue / maxRange) : 0f;
        }
    }
}

/// <summary>
/// Shows its images one after another on the Image of its object, a new one every `interval`
/// seconds of real time.
/// </summary>
public class ImageBlinker : MonoBehaviour
{
    public Sprite[] images;
    public float interval = 0.5f;

    int index;
    float nextChange;

    void Update()
    {
        if (images == null || images.Length == 0 || Time.unscaledTime < nextChange)
        {
            return;
        }
        nextChange = Time.unscaledTime + interval;
        index = (index + 1) % images.Length;
        GetComponent<Image>().sprite = images[index];
    }
}

/// <summary>
/// An ImageBlinker whose images are the numbered sprites 0, 1, 2... found in a Resources folder.
/// </summary>
public class ResourceImageBlinker : ImageBlinker
{
    public string folderPath;
    public int imageCount = 2;

    protected void OnEnable()
    {
        images = new Sprite[imageCount];
        for (int i = 0; i < imageCount; i++)
        {
            images[i] = Resources.Load<Sprite>(folderPath + i);
        }
    }
}
