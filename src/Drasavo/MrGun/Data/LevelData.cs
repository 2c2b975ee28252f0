/*
 * Per-level data: level id, enemy id and enemy count.
 */
namespace Drasavo.MrGun.Data
{
    public class LevelData
    {
        public int ID;
        public int EnemyID;
        public int EnemiesAtLevel;
    }
}
