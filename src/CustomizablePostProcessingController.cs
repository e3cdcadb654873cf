using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using BepInEx;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using RoR2;
using RoR2.Orbs;
using RiskOfOptions;
using RiskOfOptions.Options;
using RiskOfOptions.OptionConfigs;

namespace CustomizablePostProcessing
{
    public class CustomizablePostProcessingController : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so it is null until then; holds null if this object has no
        /// PostProcessVolume.
        /// </summary>
        public PostProcessVolume volume;

        public void Start()
        {
            // Only this object is searched, not children or parents.
            volume = this.GetComponent<PostProcessVolume>();
        }
    }

}
