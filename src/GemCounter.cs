/*
 * Gem text that counts toward the current ItemManager.Gems on each GemsChanged event. origValue
 * holds the last target shown and is where the next tween starts.
 */
using UnityEngine;

public class GemCounter : StudioText
{
	int origValue;

	void Awake()
	{
		base.Awake();

		// Removing the handler first means a repeated Awake can't subscribe it twice.
		ItemManager.GemsChanged -= GemsChanged;
		ItemManager.GemsChanged += GemsChanged;

		origValue = ItemManager.Gems;
		Set(origValue.ToString());
	}

	void Start()
	{
		origValue = ItemManager.Gems;
		Set(origValue.ToString());
	}

	void OnDestroy()
	{
		ItemManager.GemsChanged -= GemsChanged;
	}

	void GemsChanged()
	{
		if(ItemManager.Gems != origValue)
			RefreshCounter();
	}

	float GetTime(int oldVal, int newVal)
	{
		// The count takes one second per 100 gems, clamped to 0.5–3 seconds. A gain of 50 takes
		// 0.5 and 250 takes 2.5; a loss gives a negative value, so it takes 0.5.
		return Mathf.Min(3, Mathf.Max(0.5f, (newVal - oldVal) / 100f));
	}

	void RefreshCounter()
	{
		if(this == null)
			return;

		// origValue already holds the previous target, so a change arriving mid-tween jumps to
		// that target and counts from there.
		LeanTween.cancel(gameObject);

		LeanTween.value
		(
			gameObject,
			(float val) => { Set(((int)val).ToString()); },
			origValue, ItemManager.Gems,
			GetTime(origValue, ItemManager.Gems)
		).setUseEstimatedTime(true);

		origValue = ItemManager.Gems;
	}
}
