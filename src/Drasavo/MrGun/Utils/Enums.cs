namespace Drasavo.MrGun.Utils
{
	/// <summary>
	/// The screens ViewController opens; None is the default, when no screen is open.
	/// </summary>
	public enum Views
	{
		None,
		MainMenu,
		GamePlay,
		ReviveGame,
		GameOver,
		GunStore,
		HerosStore,
		Shop,
		Settings,
		AppRating
	}

	/// <summary>
	/// The phase of a level; the default is k_createLevel, neither completed nor failed.
	/// </summary>
	public enum GamePlayState
	{
		k_createLevel,
		k_moveHero,
		k_idleHero,
		k_aimHero,
		k_fireHero,
		k_fireEnemy,
		k_EnemyFired,
		k_levelCompleted,
		k_levelFailed
	}

	public enum FiringStatus
	{
		k_fired,
		k_hitEnemy,
		k_killedEnemy
	}

	public enum ItemUnlockStatus
	{
		Locked,
		Unlocked,
		Selected
	}

	/// <summary>
	/// The values are the numbers of the [SHOP] table's type column.
	/// </summary>
	public enum ShopItemType
	{
		Coins,
		RemoveAds
	}

	/// <summary>
	/// Where a purchase was started; IAPController applies a validated purchase for this placement.
	/// </summary>
	public enum IAPPlacement
	{
		k_coinShoProduct
	}

	/// <summary>
	/// Hero clips whose names are the Spine animation names.
	/// </summary>
	public enum HeroState
	{
		Idle
	}

	public enum ServerAPIStatus
	{
		InProgress,
		Completed,
		Failed
	}
}
