/*
 * Shows the crying icon of the currently selected level character whenever the image is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

public class CharacterCryingFace : MonoBehaviour
{

    void OnEnable()
    {
        GetComponent<Image>().sprite = SpriteLoader.Instance.GetCharacterCryingIcon(LevelCharacterManager.Instance.selectedCharacter.me);
    }
}
