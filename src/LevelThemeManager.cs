/*
 * Applies the visual theme of the current level's region: the top background sprites, the
 * background music and the wall tint. OnEnable gets the region index from UnlockManager, falls
 * back to 0 when it is out of range, and picks a random region in test builds. It then calls
 * Activate after a short coroutine delay. Activate reads the matching SpriteLoader.GameView and
 * uses default names or sprites where data is missing.
 */
using Studio;
using System.Collections;
using System;
using UnityEngine;

public class LevelThemeManager : MonoBehaviour
{
	private const string DEFAULT_BG = "upper-beach";

	private const string DEFAULT_PIPE = "upper-beach-pipe";

	private const string DEFAULT_CLIP = "InGame_1";

	public SpriteRenderer[] topBgs;

	public SpriteRenderer[] walls;

	/// <summary>
	/// Gray and black share the same dark tint and differ only in alpha, 0.6 against 1.
	/// </summary>
	private Color gray = new Color(0.1f, 0.1f, 0.1f, 0.6f);

	private Color black = new Color(0.1f, 0.1f, 0.1f, 1f);

	private Color white = Color.white;

	private Color blue = Color.blue;

	public SpriteLoader.GameView[] views
	{
		get
		{
			return StudioSingletonSafe<SpriteLoader>.Instance.views;
		}
	}

	private void OnEnable()
	{
		int viewIndex = UnlockManager.Instance.GetMyRegion(GlobalData.GetCurrentLevel());
		if (viewIndex < 0 || viewIndex >= views.Length)
		{
			StudioLog.Error("Invalid Index: " + viewIndex + " for level : " + GlobalData.GetCurrentLevel());
			viewIndex = 0;
		}
		if (AppConfig.TEST)
		{
			viewIndex = UnityEngine.Random.Range(0, views.Length);
		}
		// Activation is deferred through a 0.01 second coroutine wait, so it runs on a later frame
		// than OnEnable.
		DelayCall(0.01f, delegate
		{
			Activate(viewIndex);
		});
	}

	public void Activate(int index)
	{
		// An invalid index only resets the three top backgrounds to the default sprite; the music
		// and the walls keep their current state.
		if (index < 0 || index >= views.Length)
		{
			StudioLog.Error("Invalid index to activate: " + index);
			topBgs[0].sprite = StudioSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
			topBgs[1].sprite = StudioSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
			topBgs[2].sprite = StudioSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
			return;
		}
		SpriteLoader.GameView gameView = views[index];
		gameView.bgClipName = DEFAULT_CLIP;
		if (string.IsNullOrEmpty(gameView.topBgName))
		{
			StudioLog.Error("Top bg name is empty: " + index);
			gameView.topBgName = DEFAULT_BG;
		}
		if (string.IsNullOrEmpty(gameView.bgClipName))
		{
			StudioLog.Error("Top bg clip name is empty: " + index);
			gameView.bgClipName = DEFAULT_CLIP;
		}
		// A failure loading the background from the asset bundle is logged and does not stop the
		// music and wall updates that follow.
		try
		{
			topBgs[0].sprite = StudioSingleton<StudioAssetBundleManager>.Instance.GetGameBg(gameView.topBgName);
			topBgs[1].sprite = StudioSingleton<StudioAssetBundleManager>.Instance.GetGameBg(gameView.topBgName);
			topBgs[2].sprite = StudioSingleton<StudioAssetBundleManager>.Instance.GetGameBg(gameView.topBgName);
		}
		catch (Exception ex)
		{
			StudioLog.Error(ex.Message);
		}
		StudioSingletonSafe<BgMusicManager>.Instance.PlayGameClip(gameView.bgClipName);
		// A wall color other than the four listed leaves each wall's current color unchanged.
		foreach (SpriteRenderer spriteRenderer in walls)
		{
			if (gameView.wallColor == WallColor.GRAY)
			{
				spriteRenderer.color = gray;
			}
			else if (gameView.wallColor == WallColor.WHITE)
			{
				spriteRenderer.color = white;
			}
			else if (gameView.wallColor == WallColor.BLACK)
			{
				spriteRenderer.color = black;
			}
			else if (gameView.wallColor == WallColor.BLUE)
			{
				spriteRenderer.color = blue;
			}
		}
	}

	public void Set(Sprite top, Sprite bottom, Sprite pipe)
	{
		topBgs[0].sprite = top;
		topBgs[1].sprite = top;
		topBgs[2].sprite = top;
	}

	private void DelayCall(float delay, Action onComplete)
	{
		StartCoroutine(_DelayCall(delay, onComplete));
	}

	private IEnumerator _DelayCall(float delay, Action onComplete)
	{
		yield return new WaitForSeconds(delay);
		onComplete();
	}
}
