/*
 * Blinks the child objects in alternating pairs. Every delay seconds, even-indexed children take
 * one on/off state and odd-indexed children take the opposite, then the two states swap.
 */
using UnityEngine;

public class Ash_LightEffect : MonoBehaviour
{
    private float timer;

    [SerializeField] private float delay = 1f;
    private bool alter = true;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= delay)
            BlinkLights();
    }

    void BlinkLights()
    {
        timer = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
                transform.GetChild(i).gameObject.SetActive(i % 2 == 0 ? alter : !alter);
        }
        alter = !alter;
    }
}
