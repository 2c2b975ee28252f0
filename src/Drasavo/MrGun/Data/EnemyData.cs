/*
 * Value type for one enemy kind: hit points, fire probability, speed, reward and gun id. As a
 * struct, each assignment copies it.
 */
namespace Drasavo.MrGun.Data
{
    public struct EnemyData
    {
        public int ID;
        public float HitPoints;
        public int FireProbability;
        public int Speed;
        public int Reward;
        public int GunID;
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
