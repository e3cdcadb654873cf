/*
 * Fetches the PostProcessVolume on this GameObject at Start and keeps it in a public field.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace CustomizablePostProcessing
{
    public class CustomizablePostProcessingController : MonoBehaviour
    {
        public PostProcessVolume volume;

        public void Start()
        {
            // Replaces any volume assigned in the Inspector; null when the GameObject has none.
            volume = this.GetComponent<PostProcessVolume>();
        }
    }

}
