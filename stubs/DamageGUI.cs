// Stand-in for the survival kit's damage indicator (not its code): a marker on the canvas that
// points along the enemy's bearing from the player and goes when the enemy goes.
using UnityEngine;

namespace UltimateSurvival.GUISystem
{
    public class DamageGUI : MonoBehaviour
    {
        public GameObject Player;
        public GameObject Enemy;
        /// <summary>Degrees clockwise from the player's facing to the enemy.</summary>
        public float bearing;
        bool tracking;

        public void Test_Damage_GUI()
        {
            tracking = true;
            Point();
        }

        void Update()
        {
            if (!tracking) return;
            if (!Enemy) Destroy(gameObject);
            else Point();
        }

        void Point()
        {
            Vector3 facing = Player.transform.forward, to = Enemy.transform.position - Player.transform.position;
            bearing = (float)((System.Math.Atan2(to.x, to.z) - System.Math.Atan2(facing.x, facing.z)) * 180 / System.Math.PI);
            bearing = (bearing + 540) % 360 - 180;
            transform.localRotation = Quaternion.AngleAxis(-bearing, Vector3.forward);
        }
    }
}
