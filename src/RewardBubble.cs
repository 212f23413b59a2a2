/*
 * Holds two sprite renderers, one for the bubble and one for the item inside, set together by
 * SetSprites.
 */
using UnityEngine;

public class RewardBubble : MonoBehaviour {
  [SerializeField] private SpriteRenderer bubbleSpriteRenderer = null;
  [SerializeField] private SpriteRenderer itemSpriteRenderer = null;

  public void SetSprites(Sprite bubbleSprite, Sprite itemSprite) {
    bubbleSpriteRenderer.sprite = bubbleSprite;
    itemSpriteRenderer.sprite = itemSprite;
  }
}
