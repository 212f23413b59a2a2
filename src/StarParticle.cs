/*
 * Drops a randomly sized star from near the top and respawns it once it falls below y -800.
 */
using UnityEngine;

public class StarParticle : MonoBehaviour
{

    RectTransform rtransform;

    void Start()
    {
        rtransform = GetComponent<RectTransform>();
        ResetPosition();
    }

    void Update()
    {
        if (rtransform.anchoredPosition.y < -800)
        {
            ResetPosition();
        }
    }

    void ResetPosition()
    {
        float r = Random.Range(0f, 1f);
        // Mass and size both come from r, so bigger stars are lighter: r 0.8 gives mass 0.1 and
        // size 40.
        GetComponent<Rigidbody2D>().mass = (1 - r) * 0.5f;

        rtransform.anchoredPosition = new Vector2(0, Random.Range(200, 300));

        GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-80, 80), 0));
        int s = (int)(r * 50.0f);
        rtransform.sizeDelta = new Vector2(s, s);
    }
}
