// Stand-in for the procedural lightning package (DigitalRuby.ThunderAndLightning): a plain,
// headless replacement written for this project. The bolt renderer's base class draws nothing.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltParameters
    {
        public Vector3 Start;
        public Vector3 End;
    }

    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        public virtual void CreateLightningBolt(LightningBoltParameters parameters)
        {
        }
    }
}
