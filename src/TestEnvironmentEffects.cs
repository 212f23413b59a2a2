/*
 * Editor preview that shows the EnvironmentEffects effect whose enum value equals testBg, and
 * reapplies it every Update while not playing.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TestEnvironmentEffects : MonoBehaviour
{
    public EnvironmentEffects manager;
    public int testBg = 1;
    void Awake()
    {
        manager = GetComponent<EnvironmentEffects>();

    }
    void OnEnable()
    {
        manager = GetComponent<EnvironmentEffects>();

        manager.ShowEffect((EnvironmentEffects.EffectName)testBg);
    }


    void Update()
    {
        if (Application.isPlaying == false)
        {
            OnEnable();
        }

    }
}
