/*
 * Adds one global post-processing volume to the game and drives it from BepInEx config entries.
 * Awake binds every entry, builds a persistent GameObject that holds a PostProcessVolume whose
 * profile carries one settings object per effect, keeps those settings objects in static fields,
 * and hooks two game methods. FixedUpdate copies the config values into those settings on every
 * physics step, so edits in the config or the options menu take effect without a restart. The
 * Run.GenerateStageRNG hook draws a new set of random offsets each time it runs, and FixedUpdate
 * adds them to several values while Randomize is on. The CameraRigController.Start hook applies
 * the chosen antialiasing mode to each camera rig as it starts, and Awake adds icons and controls
 * only when the Risk of Options menu is loaded.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using RiskOfOptions;
using RiskOfOptions.Options;
using RiskOfOptions.OptionConfigs;
using RoR2;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;

namespace CustomizablePostProcessing
{
    /// <summary>
    /// A soft dependency lets BepInEx load this plug-in with or without Risk of Options installed.
    /// When that plug-in is present, BepInEx loads it first, which the Chainloader check in Awake
    /// relies on.
    /// </summary>
    [BepInDependency("com.rune580.riskofoptions", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    public class Main : BaseUnityPlugin
    {
        /// <summary>
        /// This is the key BepInEx uses for the plug-in. The category ids in SetModIcons and
        /// AddOptions are separate string literals that start with the same text, and each id must
        /// be spelled the same in both methods.
        /// </summary>
        public const string PluginGUID = "VELREZO.CustomizablePostProcessing";
        public const string PluginAuthor = "VELREZO";
        public const string PluginName = "CustomizablePostProcessing";
        public const string PluginVersion = "1.2.1";
        /// <summary>
        /// Holds the bundle that Awake loads from beside the DLL. Only the options-menu icon is
        /// read from it.
        /// </summary>
        public AssetBundle cpp;
        /// <summary>
        /// Each of these settings objects lives in the single profile that Awake builds.
        /// FixedUpdate writes config values into them by reference, so Awake must assign them
        /// before the first physics step.
        /// </summary>
        public static AmbientOcclusion ao;
        public static AutoExposure autoex;
        public static Bloom bloom;
        public static ChromaticAberration chromab;
        public static ColorGrading grading;
        public static DepthOfField dof;
        public static Fog fog;
        public static Grain grain;
        public static LensDistortion lensdist;
        public static MotionBlur mblur;
        public static ScreenSpaceReflections ssr;
        public static Vignette vign;

        /// <summary>
        /// The persistent object that carries the volume. FixedUpdate looks the volume up on it
        /// every step to refresh its weight.
        /// </summary>
        public static GameObject ppHolder;
        /// <summary>
        /// Only AddAntialiasing reads this, so a new value reaches only camera rigs that start
        /// afterwards. A value outside 0 to 3 matches no case there and leaves the camera's
        /// antialiasing as it was.
        /// </summary>
        public static ConfigEntry<int> Mode {get;set;}
        public static ConfigEntry<float> ColorGradingContrast {get;set;}
        /// <summary>
        /// Gains 1, 2 and 3 become the x, y and z of the grading gain vector, and gain 4 becomes
        /// its w. Only the first three ever get a random offset.
        /// </summary>
        public static ConfigEntry<float> ColorGradingGain1 {get;set;}
        public static ConfigEntry<float> ColorGradingGain2 {get;set;}
        public static ConfigEntry<float> ColorGradingGain3 {get;set;}
        public static ConfigEntry<float> ColorGradingGain4 {get;set;}
        public static ConfigEntry<float> ColorGradingHueShift {get;set;}
        public static ConfigEntry<float> ColorGradingPostExposure {get;set;}
        public static ConfigEntry<float> ColorGradingSaturation {get;set;}
        public static ConfigEntry<float> ColorGradingTemperature {get;set;}
        public static ConfigEntry<float> ColorGradingTint {get;set;}
        public static ConfigEntry<float> BloomIntensity {get;set;}
        public static ConfigEntry<float> BloomThreshold {get;set;}
        public static ConfigEntry<float> BloomSoftKnee {get;set;}
        public static ConfigEntry<float> LensDistortionIntensity {get;set;}
        public static ConfigEntry<float> LensDistortionIntensityX {get;set;}
        public static ConfigEntry<float> LensDistortionIntensityY {get;set;}
        public static ConfigEntry<float> LensDistortionScale {get;set;}
        public static ConfigEntry<float> AmbientOcclusionIntensity {get;set;}
        public static ConfigEntry<bool> AmbientOcclusionAmbientOnly {get;set;}

        public static ConfigEntry<float> AmbientOcclusionThickness {get;set;}

        /// <summary>
        /// Filtering 1 and 2 are packed into the x and y of the auto exposure filtering vector in
        /// FixedUpdate.
        /// </summary>
        public static ConfigEntry<float> AutoExposureFiltering1 {get;set;}
        public static ConfigEntry<float> AutoExposureFiltering2 {get;set;}
        public static ConfigEntry<float> AutoExposureMinimum {get;set;}
        public static ConfigEntry<float> AutoExposureMaximum {get;set;}
        public static ConfigEntry<float> AutoExposureSpeedDown {get;set;}
        public static ConfigEntry<float> AutoExposureSpeedUp {get;set;}
        public static ConfigEntry<float> ChromaticAberrationIntensity {get;set;}
        public static ConfigEntry<bool> ChromaticAberrationFastMode {get;set;}
        public static ConfigEntry<float> DepthOfFieldFocusDistance {get;set;}
        public static ConfigEntry<float> DepthOfFieldFocalLength {get;set;}
        public static ConfigEntry<float> DepthOfFieldAperture {get;set;}
        public static ConfigEntry<float> GrainIntensity {get;set;}
        public static ConfigEntry<float> GrainLuminanceContribution {get;set;}
        public static ConfigEntry<float> GrainSize {get;set;}
        public static ConfigEntry<bool> GrainColored {get;set;}
        public static ConfigEntry<float> VignetteIntensity {get;set;}
        public static ConfigEntry<float> VignetteRoundness {get;set;}
        public static ConfigEntry<float> VignetteSmoothness {get;set;}
        public static ConfigEntry<bool> VignetteRounded {get;set;}

        /// <summary>
        /// This is the blend weight of the volume. Awake sets it once and FixedUpdate rewrites it
        /// on every step, and the menu slider limits it to 0 through 1.
        /// </summary>
        public static ConfigEntry<float> Weight { get; set; }
        /// <summary>
        /// This only decides whether FixedUpdate adds the random offsets. Run_GenerateStageRNG
        /// draws new offsets whether it is on or off, so switching it on mid-stage applies the
        /// offsets already drawn.
        /// </summary>
        public static ConfigEntry<bool> Randomize { get; set; }
        /// <summary>
        /// Each variance is a half-width for its random range and must not be negative. Random.Next
        /// throws when its lower bound is greater than its upper bound, and a negative value in the
        /// config file would cause that.
        /// </summary>
        public static ConfigEntry<float> RandomContrastVariance { get; set; }
        public static ConfigEntry<float> RandomRedVariance { get; set; }
        public static ConfigEntry<float> RandomGreenVariance { get; set; }
        public static ConfigEntry<float> RandomBlueVariance { get; set; }
        public static ConfigEntry<float> RandomTempVariance { get; set; }
        public static ConfigEntry<float> RandomTintVariance { get; set; }
        public static ConfigEntry<float> RandomVignetteVariance { get; set; }
        /// <summary>
        /// Run_GenerateStageRNG writes these offsets and FixedUpdate reads them. They start at
        /// zero, so until the first draw both branches of FixedUpdate give the same result,
        /// including a black vignette color.
        /// </summary>
        public static float RandomContrast;
        public static float RandomBloom;
        public static float RandomRed;
        public static float RandomGreen;
        public static float RandomBlue;
        public static float RandomTemp;
        public static float RandomTint;
        public static float RandomVignetteColor1;
        public static float RandomVignetteColor2;
        public static float RandomVignetteColor3;
        public static float RandomVignetteIntensity;
        /// <summary>
        /// One generator is shared by every draw. It is created without a seed and is separate from
        /// the run's own RNG, so replaying a run seed does not bring back the same offsets.
        /// </summary>
        public static System.Random random = new System.Random();



        /// <summary>
        /// Unity calls this once when BepInEx creates the plug-in. The entries are bound before the
        /// volume reads Weight.Value and before AddOptions wraps them, and the hooks are attached
        /// last, after the static settings exist.
        /// </summary>
        public void Awake()
        {
            // The bundle must sit in the same folder as the DLL: a path ending in
            // CustomizablePostProcessing.dll becomes the same path ending in
            // customizablepostprocessing. If the DLL has another name, Replace matches nothing and
            // the DLL path itself is handed to LoadFromFile.
            cpp = AssetBundle.LoadFromFile(Assembly.GetExecutingAssembly().Location.Replace("CustomizablePostProcessing.dll", "customizablepostprocessing"));
            // The icon is loaded whether or not the options menu is present.
            Sprite icon = cpp.LoadAsset<Sprite>("texCPPIcon.png");
            // The options menu is only a soft dependency. Its types are used in SetModIcons and
            // AddOptions alone, which run only when the loader has loaded it, so the plug-in
            // works without it.
            bool hasOptionsMenu = Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions");
            if (hasOptionsMenu)
            {
                SetModIcons(icon);
            }
            
            //AmbientOcclusion Config
            AmbientOcclusionThickness = Config.Bind<float>("Ambient Occlusion", "Thickness", 00f, "");
            // Bind returns the value already saved in the config file when the key exists, and
            // uses the default given here only for a new key. The Reset methods write these same
            // defaults back by hand, so any change to a default here must be made there too.
            AmbientOcclusionIntensity = Config.Bind<float>("Ambient Occlusion", "Intensity", 0.40f, "");
            AmbientOcclusionAmbientOnly = Config.Bind<bool>("Ambient Occlusion", "Ambient Only", false, "");

            //Antialiasing Config
            Mode = Config.Bind<int>("Antialiasing","Mode", 3, "0 is None, 1 is FXAA, 2 is SMAA, 3 is TAA");

            //AutoExposure Config
            AutoExposureFiltering1 = Config.Bind<float>("Auto Exposure", "Darkness Filter", 0f, "");
            AutoExposureFiltering2 = Config.Bind<float>("Auto Exposure", "Brightness Filter", 0f, "");
            AutoExposureMinimum = Config.Bind<float>("Auto Exposure", "Minimum", 0f, "");
            AutoExposureMaximum = Config.Bind<float>("Auto Exposure", "Maximum", 0f, "");
            AutoExposureSpeedDown = Config.Bind<float>("Auto Exposure", "Speed Down", 2f, "");
            AutoExposureSpeedUp = Config.Bind<float>("Auto Exposure", "Speed Up", 1f, "");

            //Bloom Config
            BloomIntensity = Config.Bind<float>("Bloom", "Intensity", 0.1976002f, "");
            BloomSoftKnee = Config.Bind<float>("Bloom", "Soft Knee", 0f, "");
            BloomThreshold = Config.Bind<float>("Bloom", "Threshold", 0f, "");

            //ChromaticAberration Config
            ChromaticAberrationFastMode = Config.Bind<bool>("Chromatic Aberration", "Fast Mode", false, "");
            ChromaticAberrationIntensity = Config.Bind<float>("Chromatic Aberration", "Intensity", 0, "");

            //ColorGrading Config
            ColorGradingContrast = Config.Bind<float>("Color Grading", "Contrast", 50f, "");
            ColorGradingGain1 = Config.Bind<float>("Color Grading", "Red Gain", 1f, "");
            ColorGradingGain2 = Config.Bind<float>("Color Grading", "Green Gain", 1f, "");
            ColorGradingGain3 = Config.Bind<float>("Color Grading", "Blue Gain", 1f, "");
            ColorGradingGain4 = Config.Bind<float>("Color Grading", "White Gain", 2.866662f, "");
            ColorGradingHueShift = Config.Bind<float>("Color Grading", "Hue Shift", 0f, "");
            ColorGradingPostExposure = Config.Bind<float>("Color Grading", "Post Exposure", 0f, "");
            ColorGradingSaturation= Config.Bind<float>("Color Grading", "Saturation", -9.610426f, "");
            ColorGradingTemperature = Config.Bind<float>("Color Grading", "Temperature", 0f, "");
            ColorGradingTint = Config.Bind<float>("Color Grading", "Tint", 0f, "");

            //DepthOfField Config
            DepthOfFieldFocusDistance = Config.Bind<float>("Depth Of Field", "Focus Distance", 5f, "");
            DepthOfFieldFocalLength = Config.Bind<float>("Depth Of Field", "Focal Length", 0f, "");
            DepthOfFieldAperture = Config.Bind<float>("Depth Of Field", "Aperture", 15f, "");


            //Grain Config
            GrainColored = Config.Bind<bool>("Grain", "Colored", true, "");
            GrainIntensity = Config.Bind<float>("Grain", "Intensity", 0f, "");
            GrainLuminanceContribution = Config.Bind<float>("Grain", "Luminance Contribution", 0f, "");
            GrainSize = Config.Bind<float>("Grain", "Size", 0f, "");

            //LensDistortion Config
            LensDistortionIntensity = Config.Bind<float>("Lens Distortion", "Intensity", 00f, "");
            LensDistortionIntensityX = Config.Bind<float>("Lens Distortion", "X Intensity", 00f, "");
            LensDistortionIntensityY = Config.Bind<float>("Lens Distortion", "Y Intensity", 00f, "");
            LensDistortionScale = Config.Bind<float>("Lens Distortion", "Scale", 1f, "");

            //Vignette Config
            VignetteIntensity = Config.Bind<float>("Vignette", "Intensity", 00f, "");
            VignetteRoundness = Config.Bind<float>("Vignette", "Roundness", 1f, "");
            VignetteSmoothness = Config.Bind<float>("Vignette", "Smoothness", 0.2f, "");
            VignetteRounded = Config.Bind<bool>("Vignette", "Rounded", false, "");

            //General Config
            Weight = Config.Bind<float>("General", "Strength", 1f, "");
            // The description strings given here appear in the config file. The menu checkbox for
            // this entry uses its own description from AddOptions.
            Randomize = Config.Bind<bool>("General", "Randomize", true, "This option randomizes post processing effects within reason, similar to StageAesthetic. The post processing changes each stage.");
            RandomContrastVariance = Config.Bind<float>("General", "Random Contrast Variance", 25f, "The range of randomized contrast, relative to your contrast value. The range goes from negative to positive.");
            RandomRedVariance = Config.Bind<float>("General", "Random Red Gain Variance", 2f, "The range of randomized red gain, relative to your red gain value. The range goes from negative to positive.");
            RandomGreenVariance = Config.Bind<float>("General", "Random Green Gain Variance", 2f, "The range of randomized green gain, relative to your green gain value. The range goes from negative to positive.");
            RandomBlueVariance = Config.Bind<float>("General", "Random Blue Gain Variance", 2f, "The range of randomized blue gain, relative to your blue gain value. The range goes from negative to positive.");
            RandomTempVariance = Config.Bind<float>("General", "Random Temperature Variance", 15f, "The range of randomized temperature, relative to your temperature value. The range goes from negative to positive.");
            RandomTintVariance = Config.Bind<float>("General", "Random Tint Variance", 15f, "The range of randomized tint, relative to your tint value. The range goes from negative to positive.");
            RandomVignetteVariance = Config.Bind<float>("General", "Random Vignette Intensity Variance", 0.3f, "The range of randomized vignette intensity, relative to your vignette intensity value. The range goes from zero to positive.");
            // A single holder is created here and kept across scene loads, so one volume serves
            // every stage instead of being rebuilt each time a scene loads.
            ppHolder = new GameObject("PP");
            GameObject.DontDestroyOnLoad(ppHolder);
            // A PostProcessLayer only gathers volumes on layers in its volume mask, so the holder
            // is placed on the game's post-process layer for the scene cameras to find it.
            ppHolder.layer = LayerIndex.postProcess.intVal;
            ppHolder.AddComponent<CustomizablePostProcessingController>();
            var PPV = ppHolder.AddComponent<PostProcessVolume>();
            GameObject.DontDestroyOnLoad(PPV);
            // A global volume affects the camera wherever it is, without a trigger collider.
            PPV.isGlobal = true;
            PPV.weight = Weight.Value;
            // When several volumes override the same parameter, the post-processing stack blends
            // them in priority order, with higher priorities applied later.
            PPV.priority = 48f;
            // The profile is built in code rather than loaded from the bundle, and every effect it
            // holds is added right here.
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            GameObject.DontDestroyOnLoad(profile);
            profile.name = "ppCustomizablePostProcessing";
            grading = profile.AddSettings<ColorGrading>();
            // This marks every parameter of the effect as overridden, so all of this volume's
            // values take part in blending. Parameters whose override state is off would be
            // skipped and keep the values from lower-priority volumes.
            grading.SetAllOverridesTo(true);
            bloom = profile.AddSettings<Bloom>();
            bloom.SetAllOverridesTo(true);
            lensdist = profile.AddSettings<LensDistortion>();
            lensdist.SetAllOverridesTo(true);
            ao = profile.AddSettings<AmbientOcclusion>();
            ao.SetAllOverridesTo(true);
            autoex = profile.AddSettings<AutoExposure>();
            autoex.SetAllOverridesTo(true);
            chromab = profile.AddSettings<ChromaticAberration>();
            chromab.SetAllOverridesTo(true);
            dof = profile.AddSettings<DepthOfField>();
            dof.SetAllOverridesTo(true);
            grain = profile.AddSettings<Grain>();
            grain.SetAllOverridesTo(true);
            mblur = profile.AddSettings<MotionBlur>();
            mblur.SetAllOverridesTo(true);
            ssr = profile.AddSettings<ScreenSpaceReflections>();
            ssr.SetAllOverridesTo(true);
            vign = profile.AddSettings<Vignette>();
            vign.SetAllOverridesTo(true);
            // Assigning sharedProfile makes the volume use this profile object directly rather
            // than a copy. That is why the writes FixedUpdate makes to the static settings are
            // what gets rendered.
            PPV.sharedProfile = profile;

            // As with the icons, the options are added only when the options menu is loaded.
            if (hasOptionsMenu)
            {
                AddOptions();
            }
            // Both are hook events from the game's generated hook assembly. Each handler must call
            // the orig delegate it receives, or the game's own method would not run at all.
            On.RoR2.CameraRigController.Start += AddAntialiasing;
            On.RoR2.Run.GenerateStageRNG += Run_GenerateStageRNG;
        }

        /// <summary>
        /// Registers the bundle icon for the plug-in's main entry and for each category id and
        /// name. These pairs must match the ones that AddOptions passes with the options, letter
        /// for letter.
        /// </summary>
        private void SetModIcons(Sprite icon)
        {
            ModSettingsManager.SetModIcon(icon);
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.AO", "Ambient Occlusion");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.AA", "Antialiasing");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.Bloom", "Bloom");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.CA", "Chromatic Aberration");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.DOF", "Depth Of Field");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.G", "Grain");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");
            ModSettingsManager.SetModIcon(icon, "VELREZO.CustomizablePostProcessing.V", "Vignette");
        }

        /// <summary>
        /// Wraps the bound entries in Risk of Options controls. Options added without an id go
        /// under the plug-in's own entry, and the rest go under the category id and name given with
        /// them. A slider's min and max limit only the menu: no Bind call here sets an accepted
        /// range, so values typed into the config file reach FixedUpdate unchanged.
        /// </summary>
        private void AddOptions()
        {
            // Step sliders move in steps of the given increment between min and max. Here that
            // means 0.01 steps from 0 to 1 for the volume weight.
            ModSettingsManager.AddOption(new StepSliderOption(Weight, new StepSliderConfig{increment=0.01f,min=0f,max=1f}));
            ModSettingsManager.AddOption(new CheckBoxOption(Randomize, new CheckBoxConfig{description="This is a value relative to your settings."}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomContrastVariance, new StepSliderConfig{increment=1f,min=0f,max=100f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomRedVariance, new StepSliderConfig{increment=0.01f,min=0f,max=10f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomGreenVariance, new StepSliderConfig{increment=0.01f,min=0f,max=10f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomBlueVariance, new StepSliderConfig{increment=0.01f,min=0f,max=10f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomTintVariance, new StepSliderConfig{increment=1f,min=0f,max=200f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomTempVariance, new StepSliderConfig{increment=1f,min=0f,max=200f}));
            ModSettingsManager.AddOption(new StepSliderOption(RandomVignetteVariance, new StepSliderConfig{increment=0.01f,min=0f,max=1f}));
            // Pressing the button runs ResetMain, which writes the general defaults back into the
            // entries.
            ModSettingsManager.AddOption(new GenericButtonOption("", "General", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetMain)));

            // From here on, each group of options is followed by a reset button that calls the
            // Reset method for that same group.
            ModSettingsManager.AddOption(new StepSliderOption(AmbientOcclusionIntensity, new StepSliderConfig{increment=0.01f,min=0f,max=3f}),"VELREZO.CustomizablePostProcessing.AO", "Ambient Occlusion");
            ModSettingsManager.AddOption(new StepSliderOption(AmbientOcclusionThickness, new StepSliderConfig{increment=0.01f,min=0f,max=15f}), "VELREZO.CustomizablePostProcessing.AO", "Ambient Occlusion");
            ModSettingsManager.AddOption(new CheckBoxOption(AmbientOcclusionAmbientOnly), "VELREZO.CustomizablePostProcessing.AO", "Ambient Occlusion");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Ambient Occlusion", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetAmbientOcclusion)), "VELREZO.CustomizablePostProcessing.AO", "Ambient Occlusion");

            // The range 0 to 3 matches the four cases in AddAntialiasing.
            ModSettingsManager.AddOption(new IntSliderOption(Mode, new IntSliderConfig{min=0,max=3}),"VELREZO.CustomizablePostProcessing.AA", "Antialiasing");

            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureFiltering1, new StepSliderConfig{increment=0.01f,min=-3f,max=3f}),"VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureFiltering2, new StepSliderConfig{increment=0.01f,min=-3f,max=3f}), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureMinimum, new StepSliderConfig{increment=0.01f,min=0f,max=1f}), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureMaximum, new StepSliderConfig{increment=0.01f,min=0f,max=1f}), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureSpeedDown, new StepSliderConfig{increment=0.01f,min=-0f,max=100f}), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new StepSliderOption(AutoExposureSpeedUp, new StepSliderConfig{increment=0.01f,min=0f,max=100f}), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Auto Exposure", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetAutoExposure)), "VELREZO.CustomizablePostProcessing.AE", "Auto Exposure");

            ModSettingsManager.AddOption(new StepSliderOption(BloomIntensity, new StepSliderConfig{increment=0.01f,min=-1f,max=5f}),"VELREZO.CustomizablePostProcessing.Bloom", "Bloom");
            ModSettingsManager.AddOption(new StepSliderOption(BloomSoftKnee, new StepSliderConfig{increment=0.01f,min=-25f,max=25f}), "VELREZO.CustomizablePostProcessing.Bloom", "Bloom");
            ModSettingsManager.AddOption(new StepSliderOption(BloomThreshold, new StepSliderConfig{increment=0.01f,min=-1f,max=1f}), "VELREZO.CustomizablePostProcessing.Bloom", "Bloom");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Bloom", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetBloom)), "VELREZO.CustomizablePostProcessing.Bloom", "Bloom");

            // This wide range is for the base contrast only. FixedUpdate can push the applied
            // value past it by adding RandomContrast.
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingContrast, new StepSliderConfig{increment=0.01f,min=-1000f,max=1000f}),"VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingGain1, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingGain2, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingGain3, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingGain4, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            // Hue shift is offered in degrees, from 0 through 360.
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingHueShift, new StepSliderConfig{increment=0.01f,min=0f,max=360f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingPostExposure, new StepSliderConfig{increment=0.01f,min=-5f,max=5f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingSaturation, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingTemperature, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new StepSliderOption(ColorGradingTint, new StepSliderConfig{increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Color Grading", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetColorGrading)), "VELREZO.CustomizablePostProcessing.CG", "Color Grading");

            ModSettingsManager.AddOption(new StepSliderOption(ChromaticAberrationIntensity, new StepSliderConfig{increment=0.01f,min=-1f,max=100f}),"VELREZO.CustomizablePostProcessing.CA", "Chromatic Aberration");
            ModSettingsManager.AddOption(new CheckBoxOption(ChromaticAberrationFastMode), "VELREZO.CustomizablePostProcessing.CA", "Chromatic Aberration");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Chromatic Aberration", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetChromaticAberration)), "VELREZO.CustomizablePostProcessing.CA", "Chromatic Aberration");

            ModSettingsManager.AddOption(new StepSliderOption(DepthOfFieldAperture, new StepSliderConfig{increment=0.01f,min=0f,max=15f}), "VELREZO.CustomizablePostProcessing.DOF", "Depth Of Field");
            ModSettingsManager.AddOption(new StepSliderOption(DepthOfFieldFocalLength, new StepSliderConfig{increment=0.01f,min=0f,max=1000f}), "VELREZO.CustomizablePostProcessing.DOF", "Depth Of Field");
            ModSettingsManager.AddOption(new StepSliderOption(DepthOfFieldFocusDistance, new StepSliderConfig{increment=0.01f,min=0f,max=5f}), "VELREZO.CustomizablePostProcessing.DOF", "Depth Of Field");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Depth Of Field", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetDepthOfField)), "VELREZO.CustomizablePostProcessing.DOF", "Depth Of Field");

            ModSettingsManager.AddOption(new StepSliderOption(GrainIntensity, new StepSliderConfig {increment=0.01f,min=0f,max=3f}), "VELREZO.CustomizablePostProcessing.G", "Grain");
            ModSettingsManager.AddOption(new StepSliderOption(GrainSize, new StepSliderConfig {increment=0.01f,min=0.1f,max=100f}), "VELREZO.CustomizablePostProcessing.G", "Grain");
            ModSettingsManager.AddOption(new StepSliderOption(GrainLuminanceContribution, new StepSliderConfig {increment=0.01f,min=0f,max=25f}), "VELREZO.CustomizablePostProcessing.G", "Grain");
            ModSettingsManager.AddOption(new CheckBoxOption(GrainColored), "VELREZO.CustomizablePostProcessing.G", "Grain");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Grain", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetGrain)), "VELREZO.CustomizablePostProcessing.G", "Grain");

            ModSettingsManager.AddOption(new StepSliderOption(LensDistortionIntensity, new StepSliderConfig {increment=0.01f,min=-100f,max=100f}), "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");
            ModSettingsManager.AddOption(new StepSliderOption(LensDistortionIntensityX, new StepSliderConfig {increment=0.01f,min=-1f,max=100f}), "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");
            ModSettingsManager.AddOption(new StepSliderOption(LensDistortionIntensityY, new StepSliderConfig {increment=0.01f,min=-1f,max=100f}), "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");
            ModSettingsManager.AddOption(new StepSliderOption(LensDistortionScale, new StepSliderConfig {increment=0.01f,min=-10f,max=10f}), "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Lens Distortion", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetLensDistortion)), "VELREZO.CustomizablePostProcessing.LD", "Lens Distortion");

            ModSettingsManager.AddOption(new StepSliderOption(VignetteIntensity, new StepSliderConfig {increment=0.01f,min=0f,max=3f}), "VELREZO.CustomizablePostProcessing.V", "Vignette");
            ModSettingsManager.AddOption(new StepSliderOption(VignetteRoundness, new StepSliderConfig {increment=0.01f,min=-15f,max=15f}), "VELREZO.CustomizablePostProcessing.V", "Vignette");
            ModSettingsManager.AddOption(new StepSliderOption(VignetteSmoothness, new StepSliderConfig {increment=0.01f,min=-15f,max=2f}), "VELREZO.CustomizablePostProcessing.V", "Vignette");
            ModSettingsManager.AddOption(new CheckBoxOption(VignetteRounded), "VELREZO.CustomizablePostProcessing.V", "Vignette");
            ModSettingsManager.AddOption(new GenericButtonOption("", "Vignette", "Note that upon hitting the Reset to default button, this menu does not visually update until you leave the settings and go back in.", "Reset to default", new UnityAction(ResetVignette)), "VELREZO.CustomizablePostProcessing.V", "Vignette");
        }

        /// <summary>
        /// Draws a fresh set of offsets and then calls the original method. One set therefore
        /// serves every FixedUpdate until the next call. The calls below always consume values from
        /// random in this order, so reordering them changes which offset each draw goes to.
        /// </summary>
        private void Run_GenerateStageRNG(On.RoR2.Run.orig_GenerateStageRNG orig, Run self)
        {
            RandomizeContrast();
            RandomizeBloom();
            RandomizeRed();
            RandomizeGreen();
            RandomizeBlue();
            RandomizeTemp();
            RandomizeTint();
            RandomizeVignetteColor1();
            RandomizeVignetteColor2();
            RandomizeVignetteColor3();
            RandomizeVignetteIntensity();
            orig(self);
        }

        /// <summary>
        /// Next excludes its upper bound, so a variance of 25 gives an integer from -25 through 24.
        /// The variance is cast to int first, so 25.9 acts as 25, and a variance of 0 gives Next(0,
        /// 0), which returns 0.
        /// </summary>
        private void RandomizeContrast()
        {
            RandomContrast = random.Next((int)-RandomContrastVariance.Value, (int)RandomContrastVariance.Value);
            Debug.Log("Random Contrast is " + RandomContrast);
        }

        /// <summary>
        /// No config entry controls this range. Next(-5, 2) gives an integer from -5 through 1,
        /// which times 0.1 is an offset from -0.5 through 0.1.
        /// </summary>
        private void RandomizeBloom()
        {
            RandomBloom = random.Next(-5, 2) * 0.1f;
            Debug.Log("Random Bloom is " + RandomBloom);
        }

        /// <summary>
        /// The draw works in hundredths so the offset keeps two decimals. A variance of 2 gives
        /// Next(-200, 200), which is an integer from -200 through 199, and times 0.01 that is an
        /// offset from -2.00 through 1.99.
        /// </summary>
        private void RandomizeRed()
        {
            RandomRed = random.Next((int)(-RandomRedVariance.Value * 100), (int)(RandomRedVariance.Value * 100)) * 0.01f;
            Debug.Log("Random Red is " + RandomRed);
        }

        /// <summary>
        /// Uses the same hundredths scheme as RandomizeRed, with the green variance.
        /// </summary>
        private void RandomizeGreen()
        {
            RandomGreen = random.Next((int)(-RandomGreenVariance.Value * 100), (int)(RandomGreenVariance.Value * 100)) * 0.01f;
            Debug.Log("Random Green is " + RandomGreen);
        }

        /// <summary>
        /// Uses the same hundredths scheme as RandomizeRed, with the blue variance.
        /// </summary>
        private void RandomizeBlue()
        {
            RandomBlue = random.Next((int)(-RandomBlueVariance.Value * 100), (int)(RandomBlueVariance.Value * 100)) * 0.01f;
            Debug.Log("Random Blue is " + RandomBlue);
        }

        /// <summary>
        /// Draws whole-number steps the same way as contrast. A variance of 15 gives an offset from
        /// -15 through 14.
        /// </summary>
        private void RandomizeTint()
        {
            RandomTint = random.Next((int)-RandomTintVariance.Value, (int)RandomTintVariance.Value);
            Debug.Log("Random Tint is " + RandomTint);
        }

        /// <summary>
        /// Draws whole-number steps the same way as tint. A variance of 15 gives an offset from -15
        /// through 14.
        /// </summary>
        private void RandomizeTemp()
        {
            RandomTemp = random.Next((int)-RandomTempVariance.Value, (int)RandomTempVariance.Value);
            Debug.Log("Random Temp is " + RandomTemp);
        }

        /// <summary>
        /// Next(0, 255) gives 0 through 254, so a channel never reaches 255. FixedUpdate casts each
        /// channel to byte, and every value in that range fits without wrapping.
        /// </summary>
        private void RandomizeVignetteColor1()
        {
            RandomVignetteColor1 = random.Next(0, 255);
            Debug.Log("Random Vignette Color 1 is " + RandomVignetteColor1);
        }

        /// <summary>
        /// Draws the second channel in the same way, from 0 through 254.
        /// </summary>
        private void RandomizeVignetteColor2()
        {
            RandomVignetteColor2 = random.Next(0, 255);
            Debug.Log("Random Vignette Color 2 is " + RandomVignetteColor2);
        }

        /// <summary>
        /// Draws the third channel in the same way, from 0 through 254.
        /// </summary>
        private void RandomizeVignetteColor3()
        {
            RandomVignetteColor3 = random.Next(0, 255);
            Debug.Log("Random Vignette Color 3 is " + RandomVignetteColor3);
        }

        /// <summary>
        /// This offset only ever adds to the intensity. A variance of 0.3 gives Next(0, 30), an
        /// integer from 0 through 29, which times 0.01 is an offset from 0 through 0.29. A variance
        /// of 0 always gives 0.
        /// </summary>
        private void RandomizeVignetteIntensity()
        {
            RandomVignetteIntensity = random.Next(0, (int)(RandomVignetteVariance.Value * 100)) * 0.01f;
            Debug.Log("Random Vignette Intensity is " + RandomVignetteIntensity);
        }

        /// <summary>
        /// Writes the same general defaults that Awake binds. Setting Value changes the entry
        /// itself, so the next FixedUpdate picks the new values up, and the next stage draw uses
        /// the new variances.
        /// </summary>
        private void ResetMain()
        {
            Weight.Value = 1f;
            Randomize.Value = true;
            RandomContrastVariance.Value = 25f;
            RandomRedVariance.Value = 2f;
            RandomGreenVariance.Value = 2f;
            RandomBlueVariance.Value = 2f;
            RandomTintVariance.Value = 15f;
            RandomTempVariance.Value = 15f;
            RandomVignetteVariance.Value = 0.3f;
        }

        /// <summary>
        /// Restores the color grading defaults that Awake binds, including the non-round white gain
        /// and saturation values.
        /// </summary>
        private void ResetColorGrading()
        {
            ColorGradingContrast.Value = 50f;
            ColorGradingGain1.Value = 1f;
            ColorGradingGain2.Value = 1f;
            ColorGradingGain3.Value = 1f;
            ColorGradingGain4.Value = 2.866662f;
            ColorGradingHueShift.Value = 0f;
            ColorGradingPostExposure.Value = 0f;
            ColorGradingSaturation.Value = -9.610426f;
            ColorGradingTemperature.Value = 0f;
            ColorGradingTint.Value = 0f;
        }
        /// <summary>
        /// Restores the bloom defaults that Awake binds.
        /// </summary>
        private void ResetBloom()
        {
            BloomIntensity.Value = 0.1976002f;
            BloomSoftKnee.Value = 0f;
            BloomThreshold.Value = 0f;
        }
        /// <summary>
        /// Restores the lens distortion defaults that Awake binds.
        /// </summary>
        private void ResetLensDistortion()
        {
            LensDistortionIntensity.Value = 0f;
            LensDistortionIntensityX.Value = 0f;
            LensDistortionIntensityY.Value = 0f;
            LensDistortionScale.Value = 1f;
        }
        /// <summary>
        /// Restores the ambient occlusion defaults that Awake binds.
        /// </summary>
        private void ResetAmbientOcclusion()
        {
            AmbientOcclusionIntensity.Value = 0.4f;
            AmbientOcclusionThickness.Value = 0f;
            AmbientOcclusionAmbientOnly.Value = false;
        }

        /// <summary>
        /// Restores the auto exposure defaults that Awake binds.
        /// </summary>
        private void ResetAutoExposure()
        {
            AutoExposureFiltering1.Value = 0f;
            AutoExposureFiltering2.Value = 0f;
            AutoExposureMinimum.Value = 0f;
            AutoExposureMaximum.Value = 0f;
            AutoExposureSpeedDown.Value = 2f;
            AutoExposureSpeedUp.Value = 1f;
        }

        /// <summary>
        /// Restores the chromatic aberration defaults that Awake binds.
        /// </summary>
        private void ResetChromaticAberration()
        {
            ChromaticAberrationFastMode.Value = false;
            ChromaticAberrationIntensity.Value = 0f;
        }

        /// <summary>
        /// Restores the depth of field defaults that Awake binds.
        /// </summary>
        private void ResetDepthOfField()
        {
            DepthOfFieldFocusDistance.Value = 5f;
            DepthOfFieldAperture.Value = 15f;
            DepthOfFieldFocalLength.Value = 0f;
        }

        /// <summary>
        /// Restores the grain defaults that Awake binds.
        /// </summary>
        private void ResetGrain()
        {
            GrainSize.Value = 0f;
            GrainIntensity.Value = 0f;
            GrainColored.Value = true;
            GrainLuminanceContribution.Value = 0f;
        }

        /// <summary>
        /// Restores the vignette defaults that Awake binds.
        /// </summary>
        private void ResetVignette()
        {
            VignetteIntensity.Value = 0f;
            VignetteRounded.Value = false;
            VignetteRoundness.Value = 1f;
            VignetteSmoothness.Value = 0.2f;
        }

        /// <summary>
        /// Unity calls this on every physics step, so the profile is refreshed at the fixed rate
        /// rather than once per frame. Each step overwrites every parameter set here from the
        /// entries, so any other change made to these settings objects lasts only until the next
        /// step.
        /// </summary>
        public void FixedUpdate()
        {
            // Switches color grading on again every step, whatever state it was left in.
            grading.enabled.value = true;
            grading.hueShift.value = ColorGradingHueShift.Value;
            grading.postExposure.value = ColorGradingPostExposure.Value;
            grading.saturation.value = ColorGradingSaturation.Value;

            bloom.softKnee.value = BloomSoftKnee.Value;
            bloom.threshold.value = BloomThreshold.Value;

            lensdist.intensity.value = LensDistortionIntensity.Value;
            lensdist.scale.value = LensDistortionScale.Value;
            lensdist.intensityX.value = LensDistortionIntensityX.Value;
            lensdist.intensityY.value = LensDistortionIntensityY.Value;

            ao.thicknessModifier.value = AmbientOcclusionThickness.Value;
            // The quality has no config entry and is fixed at Ultra here.
            ao.quality.value = AmbientOcclusionQuality.Ultra;
            ao.intensity.value = AmbientOcclusionIntensity.Value;
            ao.ambientOnly.value = AmbientOcclusionAmbientOnly.Value;

            // The darkness filter becomes x and the brightness filter becomes y.
            autoex.filtering.value = new Vector2(AutoExposureFiltering1.Value, AutoExposureFiltering2.Value);
            autoex.minLuminance.value = AutoExposureMinimum.Value;
            autoex.maxLuminance.value = AutoExposureMaximum.Value;
            // Progressive adaptation is the mode in which the speed up and speed down values below
            // take effect.
            autoex.eyeAdaptation.value = EyeAdaptation.Progressive;
            autoex.speedDown.value = AutoExposureSpeedDown.Value;
            autoex.speedUp.value = AutoExposureSpeedUp.Value;

            chromab.fastMode.value = ChromaticAberrationFastMode.Value;
            chromab.intensity.value = ChromaticAberrationIntensity.Value;

            dof.focusDistance.value = DepthOfFieldFocusDistance.Value;
            dof.aperture.value = DepthOfFieldAperture.Value;
            dof.focalLength.value = DepthOfFieldFocalLength.Value;

            grain.size.value = GrainSize.Value;
            grain.intensity.value = GrainIntensity.Value;
            grain.colored.value = GrainColored.Value;
            grain.lumContrib.value = GrainLuminanceContribution.Value;

            // Classic mode is the vignette mode that uses the rounded, roundness and smoothness
            // values set below.
            vign.mode.value = VignetteMode.Classic;
            vign.rounded.value = VignetteRounded.Value;
            vign.roundness.value = VignetteRoundness.Value;
            vign.smoothness.value = VignetteSmoothness.Value;
            // With Randomize on, each base value gets this stage's offset added to it. For
            // example, contrast 50 with an offset of -12 gives 38, and a red gain of 1 with an
            // offset of 0.37 gives 1.37. White gain is passed through with no offset.
            if (Randomize.Value)
            {
                // Each drawn channel holds a whole number from 0 through 254, so the cast to byte
                // keeps it exactly. Alpha is always full.
                vign.color.value = new Color32((byte)RandomVignetteColor1, (byte)RandomVignetteColor2, (byte)RandomVignetteColor3, 255);
                vign.intensity.value = VignetteIntensity.Value + RandomVignetteIntensity;
                grading.contrast.value = ColorGradingContrast.Value + RandomContrast;
                grading.gain.value = new Vector4(ColorGradingGain1.Value + RandomRed, ColorGradingGain2.Value + RandomGreen, ColorGradingGain3.Value + RandomBlue, ColorGradingGain4.Value);
                grading.temperature.value = ColorGradingTemperature.Value + RandomTemp;
                grading.tint.value = ColorGradingTint.Value + RandomTint;
                // With the default intensity of 0.1976002, the bloom offset from -0.5 through 0.1
                // gives an applied value of about -0.30 through 0.30.
                bloom.intensity.value = BloomIntensity.Value + RandomBloom;
            }
            else
            {
            // Without randomization, the vignette is black at full alpha and every base value is
            // used as configured.
            vign.color.value = new Color32(0, 0, 0, 255);
            vign.intensity.value = VignetteIntensity.Value;
            grading.contrast.value = ColorGradingContrast.Value;
            grading.gain.value = new Vector4(ColorGradingGain1.Value, ColorGradingGain2.Value, ColorGradingGain3.Value, ColorGradingGain4.Value);
            grading.temperature.value = ColorGradingTemperature.Value;
            grading.tint.value = ColorGradingTint.Value;
            bloom.intensity.value = BloomIntensity.Value;
            }

            // The weight is applied here every step, so a change to the Strength entry shows
            // without a restart.
            ppHolder.GetComponent<PostProcessVolume>().weight = Weight.Value;
        }

        /// <summary>
        /// Runs in place of CameraRigController.Start. It sets the antialiasing mode on the rig's
        /// scene camera PostProcessLayer, then calls the original Start. Because this happens only
        /// when a rig starts, a rig that is already running keeps its mode.
        /// </summary>
        public static void AddAntialiasing(On.RoR2.CameraRigController.orig_Start orig, CameraRigController self)
        {
            PostProcessLayer pp = self.sceneCam.GetComponent<PostProcessLayer>();
            switch (Mode.Value)
            {
                case 0:
                    pp.antialiasingMode = PostProcessLayer.Antialiasing.None;
                    break;
                // Setting fastMode to false selects the full FXAA path rather than its faster,
                // lower-quality one.
                case 1:
                    pp.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                    pp.fastApproximateAntialiasing.fastMode = false;
                    break;
                // SMAA is set to its High quality level, and no config entry controls that level.
                case 2:
                    pp.antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                    pp.subpixelMorphologicalAntialiasing.quality = SubpixelMorphologicalAntialiasing.Quality.High;
                    break;
                // These four temporal antialiasing values are fixed here, and no config entry
                // controls any of them.
                case 3:
                    pp.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
                    pp.temporalAntialiasing.jitterSpread = 0.75f;
                    pp.temporalAntialiasing.sharpness = 0.35f;
                    pp.temporalAntialiasing.stationaryBlending = 0.85f;
                    pp.temporalAntialiasing.motionBlending = 0.55f;
                    break;
            }
            // The original Start runs after the mode is chosen, so it runs with the new
            // antialiasing settings already in place.
            orig(self);
        }
    }
}
