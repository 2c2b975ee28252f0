namespace Drasavo.MrGun.Animation
{
	/// <summary>
	/// How an enemy enters the screen.
	/// </summary>
	public enum EnemyEntryType
	{
		Walk,
		Jump
	}
}
