// Stand-in for Unity's post-processing package (UnityEngine.Rendering.PostProcessing): a plain
// replacement that holds the volume, the profile, each effect's parameters and the camera's
// antialiasing settings, with only the members the plug-in uses. Nothing is rendered.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
    }

    public abstract class PostProcessEffectSettings : ScriptableObject
    {
        public ParameterOverride<bool> enabled = new ParameterOverride<bool>();

        /// <summary>
        /// Sets the override of every public parameter, enabled included; the package's
        /// SetAllOverridesTo skips enabled unless its excludeEnabled argument is false.
        /// </summary>
        public void SetAllOverridesTo(bool state)
        {
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(this) is ParameterOverride parameter)
                {
                    parameter.overrideState = state;
                }
            }
        }
    }

    public class PostProcessProfile : ScriptableObject
    {
        public readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// Adds the effect, switched on, to the profile.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            // A type the profile already holds is added again here as a second effect; the
            // package's AddSettings throws InvalidOperationException instead.
            var effect = CreateInstance<T>();
            effect.name = typeof(T).Name;
            effect.enabled.value = true;
            settings.Add(effect);
            return effect;
        }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public bool isGlobal;
        /// <summary>
        /// weight starts at 0 here; the package's volume starts it at 1.
        /// </summary>
        public float weight;
        public float priority;
        public PostProcessProfile sharedProfile;
    }

    /// <summary>
    /// Two members only, so Medium is 0 here; the package's enum is Lowest, Low, Medium, High,
    /// Ultra.
    /// </summary>
    public enum AmbientOcclusionQuality
    {
        Medium,
        Ultra
    }

    /// <summary>
    /// Fixed is 0 and Progressive 1 here, reversed from the package; VignetteMode below is reversed
    /// likewise.
    /// </summary>
    public enum EyeAdaptation
    {
        Fixed,
        Progressive
    }

    public enum VignetteMode
    {
        Masked,
        Classic
    }

    public class AmbientOcclusion : PostProcessEffectSettings
    {
        public ParameterOverride<float> thicknessModifier = new ParameterOverride<float>();
        public ParameterOverride<AmbientOcclusionQuality> quality = new ParameterOverride<AmbientOcclusionQuality>();
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
        public ParameterOverride<bool> ambientOnly = new ParameterOverride<bool>();
    }

    public class AutoExposure : PostProcessEffectSettings
    {
        public ParameterOverride<Vector2> filtering = new ParameterOverride<Vector2>();
        public ParameterOverride<float> minLuminance = new ParameterOverride<float>();
        public ParameterOverride<float> maxLuminance = new ParameterOverride<float>();
        public ParameterOverride<EyeAdaptation> eyeAdaptation = new ParameterOverride<EyeAdaptation>();
        public ParameterOverride<float> speedDown = new ParameterOverride<float>();
        public ParameterOverride<float> speedUp = new ParameterOverride<float>();
    }

    public class Bloom : PostProcessEffectSettings
    {
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
        public ParameterOverride<float> softKnee = new ParameterOverride<float>();
        public ParameterOverride<float> threshold = new ParameterOverride<float>();
    }

    public class ChromaticAberration : PostProcessEffectSettings
    {
        public ParameterOverride<bool> fastMode = new ParameterOverride<bool>();
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public ParameterOverride<float> hueShift = new ParameterOverride<float>();
        public ParameterOverride<float> postExposure = new ParameterOverride<float>();
        public ParameterOverride<float> saturation = new ParameterOverride<float>();
        public ParameterOverride<float> contrast = new ParameterOverride<float>();
        public ParameterOverride<Vector4> gain = new ParameterOverride<Vector4>();
        public ParameterOverride<float> temperature = new ParameterOverride<float>();
        public ParameterOverride<float> tint = new ParameterOverride<float>();
    }

    public class DepthOfField : PostProcessEffectSettings
    {
        public ParameterOverride<float> focusDistance = new ParameterOverride<float>();
        public ParameterOverride<float> aperture = new ParameterOverride<float>();
        public ParameterOverride<float> focalLength = new ParameterOverride<float>();
    }

    public class Fog
    {
    }

    public class Grain : PostProcessEffectSettings
    {
        public ParameterOverride<float> size = new ParameterOverride<float>();
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
        public ParameterOverride<bool> colored = new ParameterOverride<bool>();
        public ParameterOverride<float> lumContrib = new ParameterOverride<float>();
    }

    public class LensDistortion : PostProcessEffectSettings
    {
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
        public ParameterOverride<float> scale = new ParameterOverride<float>();
        public ParameterOverride<float> intensityX = new ParameterOverride<float>();
        public ParameterOverride<float> intensityY = new ParameterOverride<float>();
    }

    /// <summary>
    /// Only the inherited enabled switch here; the package's MotionBlur also has shutter angle and
    /// sample count parameters.
    /// </summary>
    public class MotionBlur : PostProcessEffectSettings
    {
    }

    public class ScreenSpaceReflections : PostProcessEffectSettings
    {
    }

    public class Vignette : PostProcessEffectSettings
    {
        public ParameterOverride<VignetteMode> mode = new ParameterOverride<VignetteMode>();
        public ParameterOverride<bool> rounded = new ParameterOverride<bool>();
        public ParameterOverride<float> roundness = new ParameterOverride<float>();
        public ParameterOverride<float> smoothness = new ParameterOverride<float>();
        public ParameterOverride<Color32> color = new ParameterOverride<Color32>();
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
    }

    public class FastApproximateAntialiasing
    {
        public bool fastMode;
    }

    public class SubpixelMorphologicalAntialiasing
    {
        public enum Quality
        {
            Low,
            Medium,
            High
        }

        public Quality quality;
    }

    public class TemporalAntialiasing
    {
        public float jitterSpread;
        public float sharpness;
        public float stationaryBlending;
        public float motionBlending;
    }

    public class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            SubpixelMorphologicalAntialiasing,
            TemporalAntialiasing
        }

        public Antialiasing antialiasingMode;
        public FastApproximateAntialiasing fastApproximateAntialiasing = new FastApproximateAntialiasing();
        public SubpixelMorphologicalAntialiasing subpixelMorphologicalAntialiasing = new SubpixelMorphologicalAntialiasing();
        public TemporalAntialiasing temporalAntialiasing = new TemporalAntialiasing();
    }
}
