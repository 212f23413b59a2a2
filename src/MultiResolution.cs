using UnityEngine;

public class MultiResolution : MonoBehaviour
{
    private static float BASE_WIDTH = 480;
    private static float BASE_HEIGHT = 800;

    //Our local Transform object
    private Transform m_tranform;
   

    //percent to increase/decrease objects inside our camera frustrum view
    private float baseRatio;
    private float percentScale;

    void Start()
    {
        m_tranform = transform;
        // Scales x by screen aspect against 480:800. At 1080x1920, baseRatio is 1152 and the scale
        // is 0.9375.
        baseRatio = ((BASE_WIDTH / BASE_HEIGHT) * Screen.height);
        percentScale = ((Screen.width / baseRatio));
        m_tranform.localScale = new Vector3(m_tranform.localScale.x * percentScale, m_tranform.localScale.y, m_tranform.localScale.z);
    }
}
