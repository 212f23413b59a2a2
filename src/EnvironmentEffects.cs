/*
 * Activates only the effect objects whose name matches the request and deactivates the others,
 * skipping null entries; entries that share a name are all shown.
 */
using UnityEngine;

public class EnvironmentEffects : MonoBehaviour
{
    [SerializeField]
    public Effect[] effects;

    public void ShowEffect(EffectName name)
    {
        for (int i = 0; i < effects.Length; i++)
        {
            Effect e = effects[i];

            if (e != null && e.obj != null)
            {
                e.obj.SetActive(e.name == name);
            }
        }
    }

    public enum EffectName
    {
        NONE,
        RAIN,
        RAIN_STORM,
        SNOW,
        SNOW_STORM,
        AMBER,
        AURA,
        BUBBLES
    }

    [System.Serializable]
    public class Effect
    {
        public EffectName name;
        public GameObject obj;
    }
}
