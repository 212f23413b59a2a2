/*
 * Starts a caged bird's animator after a random delay, so birds enabled together start at
 * different times. Once InitializedCageBird has run, every later enable repeats the delayed start
 * with the stored colour id.
 */
using UnityEngine;

public class CageBirdStyleController : MonoBehaviour
{

    [SerializeField]
    private string[] animationName;
    [SerializeField]
    private Animator animController;
    [SerializeField]
    private int colorId;
    [SerializeField]
    private bool isInitialized;
    string game_name = "Bubble Ice Pop";
    private void Start()
    {
    }

    private void OnEnable()
    {
        if (isInitialized)
            InitializedCageBird(colorId);
    }

    public void InitializedCageBird(int bubbleColorId)
    {
        colorId = bubbleColorId;
        animController.enabled = false;
        LeanTween.delayedCall(0.05f, () =>
        {
            animController.enabled = false;
        });

        // The float overload of Random.Range can return both ends, so the delay is anywhere from 0
        // to 3 seconds.
        float randomDuration = Random.Range(0f, 3f);


        Invoke("StartAnimation", randomDuration);
        isInitialized = true;

    }


    void StartAnimation()
    {
        animController.enabled = true;
    }
}
