/*
 * Keeps the most recently awakened instance in a static field and makes each bolt it creates run
 * from Source to Destination, overriding the given parameters.
 */
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningManager : LightningBoltPrefabScriptBase
    {
        [Tooltip("The source game object")]
        public Vector3 Source;

        [Tooltip("The destination game object")]
        public Vector3 Destination;

        private static LightningManager _instance;
        public static LightningManager instance { get { return _instance; } }
        public void Awake()
        {
            // Each Awake replaces the stored instance, so with several managers the last one
            // awakened wins.
            _instance = this;
        }

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // A zero vector counts as unset, so a point placed at the world origin also stops the
            // bolt.
            if (Source == Vector3.zero || Destination == Vector3.zero)
            {
                return;
            }

            parameters.Start = Source;
            parameters.End = Destination;

            base.CreateLightningBolt(parameters);
        }
    }
}
