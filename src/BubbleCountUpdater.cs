/*
 * Copies the gameplay controller's remaining-bubble text into its own label once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BubbleCountUpdater : MonoBehaviour {
    [SerializeField] private Text countText;

    void Start()
    {
        countText.text = GameplayController.Instance.txtRemainingBubble.text;
    }

    void Update()
    {

    }
}
