/*
 * Shows up to three stars for a level. Awake sets each star image to the empty sprite, and
 * SetStars turns on a filled sprite in the first child of the first N star images.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LevelStars : MonoBehaviour
{
	[SerializeField]
	private Image[] stars;

	private void Awake()
	{
		stars[0].sprite = StudioSingletonSafe<SpriteLoader>.Instance.emptyStar;
		stars[1].sprite = StudioSingletonSafe<SpriteLoader>.Instance.emptyStar;
		stars[2].sprite = StudioSingletonSafe<SpriteLoader>.Instance.emptyStar;
	}

	public void SetStars(int star, int level)
	{
		// Each star image needs a child Image to hold the filled sprite, and star must not exceed
		// the length of the stars array.
		for (int i = 0; i < star; i++)
		{
			Image component = stars[i].transform.GetChild(0).GetComponent<Image>();
			component.sprite = StudioSingletonSafe<SpriteLoader>.Instance.fillStar;
			component.gameObject.SetActive(true);
		}
	}

	private Sprite GetSprite(int star, int level)
	{
		// An out-of-range count is logged and then clamped, so -1 yields the zero-star sprite.
		if (star < 0 || star > 3)
		{
			StudioLog.Error("Invalid number of stars: " + star);
			star = Mathf.Clamp(star, 0, 3);
		}
		if (star == 1)
		{
			return StudioSingletonSafe<SpriteLoader>.Instance.GetLevel(level).oneStar;
		}
		if (star == 2)
		{
			return StudioSingletonSafe<SpriteLoader>.Instance.GetLevel(level).twoStar;
		}
		if (star == 3)
		{
			return StudioSingletonSafe<SpriteLoader>.Instance.GetLevel(level).threeStar;
		}
		return StudioSingletonSafe<SpriteLoader>.Instance.GetLevel(level).zeroStar;
	}
}
