/*
 * Stats, texts and gold price for one hero.
 */
namespace Drasavo.MrGun.Data
{
    public class HeroData
    {
        public int ID;
        public int HitPoints;
        public int Speed;

        private string name;
        private string description;
        /// <summary>
        /// Public and also wrapped by GoldPrice, so both read and write the same value, while name
        /// and description are reached only through their properties.
        /// </summary>
        public int goldPrice;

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

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        public int GoldPrice
        {
            get
            {
                return goldPrice;
            }

            set
            {
                goldPrice = value;
            }
        }
    }
}
