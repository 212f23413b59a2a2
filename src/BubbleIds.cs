/// <summary>
/// Names the integer ids of special bubble kinds and of special bubble markers, and maps each boost
/// type to the bubble id it corresponds to.
/// </summary>
public static class BubbleIds
{
	public const int IRON = 13;
	public const int THUNDER = 14;
	public const int STONE = 15;
	public const int THUNDER_VERTICAL = 16;
	public const int MUSHROOM = 17;
	public const int MAGIC = 19;
	public const int BOMB = 20;
	public const int ROWBOMB = 21;
	public const int PARACHUTEBOMB = 22;
	public const int FIREBALL = 23;
	public const int SNAKE = 24;

	/// <summary>
	/// Star shares the bomb id and Lightning shares the magic id; any other boost type yields -1.
	/// </summary>
	public static int GetBoostBubbleId(this BoostType boostType)
	{
		switch (boostType)
		{
			case BoostType.Bomb:
				return BOMB;
			case BoostType.Magic:
				return MAGIC;
			case BoostType.Fireball:
				return FIREBALL;
			case BoostType.Snake:
				return SNAKE;
			case BoostType.RowBomb:
				return ROWBOMB;
			case BoostType.Star:
				return BOMB;
			case BoostType.Lightning:
				return MAGIC;
		}
		return -1;
	}
}

/// <summary>
/// These ids form their own numbering, so 13 means BONUS_TIME here but IRON in BubbleIds.
/// </summary>
public static class BubbleSpecialIds
{
	public const int RESCUE_BIRD = 1;
	public const int PLUS_ONE_BUBBLE = 2;
	public const int MINUS_ONE_BUBBLE = 3;
	public const int FROSTY_BUBBLE = 4;
	public const int HEART_BUBBLE = 5;
	public const int BONUS_COIN = 11;
	public const int BONUS_BOOSTER = 12;
	public const int BONUS_TIME = 13;
	/// <summary>
	/// True only for the three bonus ids 11, 12 and 13, so ids 1 to 5 return false.
	/// </summary>
	public static bool IsBonusBubble(int id)
	{
		return id == BONUS_COIN || id == BONUS_BOOSTER || id == BONUS_TIME;
	}
}
