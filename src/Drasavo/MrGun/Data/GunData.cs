/*
 * Holds the settings for one gun: damage, bullet count, bullet speed and size, laser size, spawn
 * point, firing interval and whether it rotates while firing. Each property just reads or writes
 * its private field with no checks, so any value set is kept as given.
 */
using UnityEngine;

namespace Drasavo.MrGun.Data
{
    public class GunData
    {
        private int id;
        private float damage;
        private int numberOfBullets;
        private int bulletSpeed;
        private float laserSize;
        private string name;
        private string description;
        private Vector3 bulletSpawnPoint;
        private float bulletSize;
        private float interval;
        private bool rotateWhileFiring;

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public float Damage
        {
            get
            {
                return damage;
            }
            set
            {
                damage = value;
            }
        }

        public int NumberOfBullets
        {
            get
            {
                return numberOfBullets;
            }
            set
            {
                numberOfBullets = value;
            }
        }

        public int BulletSpeed
        {
            get
            {
                return bulletSpeed;
            }
            set
            {
                bulletSpeed = value;
            }
        }

        public float LaserSize
        {
            get
            {
                return laserSize;
            }
            set
            {
                laserSize = value;
            }
        }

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

        /// <summary>
        /// Vector3 is a struct, so the getter returns a copy; to move the spawn point, assign a
        /// whole new vector rather than changing a component of the returned one.
        /// </summary>
        public Vector3 BulletSpawnPoint
        {
            get
            {
                return bulletSpawnPoint;
            }

            set
            {
                bulletSpawnPoint = value;
            }
        }

        public float BulletSize
        {
            get
            {
                return bulletSize;
            }

            set
            {
                bulletSize = value;
            }
        }

        /// <summary>
        /// Backed by the field named interval, the one property whose name differs from its field.
        /// </summary>
        public float FiringInterval
        {
            get
            {
                return interval;
            }

            set
            {
                interval = value;
            }
        }

        public bool RotateWhileFiring
        {
            get
            {
                return rotateWhileFiring;
            }

            set
            {
                rotateWhileFiring = value;
            }
        }
    }
}
