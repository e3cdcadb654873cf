/*
 * Runs the plug-in under xUnit through the loader, menu, engine and game shown here, and checks
 * what it builds: the global volume and its profile, the config file and option pages, the copy of
 * config values into the profile on FixedUpdate, the per-stage random offsets, the camera's
 * antialiasing and the Reset buttons. Load sets the config folder and clears the static plug-in
 * table and page list before creating Main. Main's entries and offsets are static and found by
 * reflection, so tests cover all of them without naming each, and the assembly attribute below
 * turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using CustomizablePostProcessing;
using RiskOfOptions;
using RiskOfOptions.Options;
using RoR2;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomizablePostProcessing.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so each test gets its
    /// own config folder.
    /// </summary>
    public class PluginTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// BaseUnityPlugin names the config file after the plug-in's GUID under Paths.ConfigPath,
        /// so this is the file the plug-in reads and saves.
        /// </summary>
        private string ConfigPath => Path.Combine(folder, "VELREZO.CustomizablePostProcessing.cfg");

        /// <summary>
        /// Loads the plug-in as the loader does, with this test's config folder and the given file,
        /// after the options menu where it is installed.
        /// </summary>
        private Main Load(string config = null, bool options = true)
        {
            Chainloader.PluginInfos.Clear();
            if (options)
            {
                Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
            }
            // Must be set before AddComponent, because the BaseUnityPlugin constructor reads
            // ConfigPath when the component is created.
            Paths.ConfigPath = folder;
            if (config != null)
            {
                // Written before loading because ConfigFile reads the file only in its
                // constructor.
                Directory.CreateDirectory(folder);
                File.WriteAllText(ConfigPath, config);
            }
            ModSettingsManager.pages.Clear();
            return new GameObject("Loader").AddComponent<Main>();
        }

        private static IEnumerable<ConfigEntryBase> Entries()
        {
            // Properties only: Main's public static fields hold the effects and offsets, which
            // NewStageRollsOffsetsWithinTheVariancesAndRunsTheGame reaches through GetFields.
            return typeof(Main).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(property => property.GetValue(null)).OfType<ConfigEntryBase>();
        }

        private static string Text(ConfigEntryBase entry)
        {
            // Formats an entry the way ConfigFile.Save writes key and value, in the invariant
            // culture, e.g. Bloom.Threshold = 0; the text also serves as the sort key when entry
            // sets are compared.
            return entry.Definition + " = " + Convert.ToString(entry.BoxedValue, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            // The folder exists by now because every Bind saves the file, and Save creates its
            // folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LoadBuildsVolumeProfileConfigAndPages()
        {
            // Strength in General is read as the volume weight, checked as 0.25 below.
            Load("[General]\nStrength = 0.25\n");

            var holder = Main.ppHolder;
            Assert.Equal("PP", holder.name);
            Assert.Equal(LayerIndex.postProcess.intVal, holder.layer);
            Assert.NotNull(holder.GetComponent<CustomizablePostProcessingController>());
            var volume = holder.GetComponent<PostProcessVolume>();
            Assert.True(volume.isGlobal);
            Assert.Equal(48f, volume.priority);
            Assert.Equal(0.25f, volume.weight);
            Assert.Equal("ppCustomizablePostProcessing", volume.sharedProfile.name);
            Assert.Equal(new[] { typeof(ColorGrading), typeof(Bloom), typeof(LensDistortion), typeof(AmbientOcclusion), typeof(AutoExposure), typeof(ChromaticAberration), typeof(DepthOfField), typeof(Grain), typeof(MotionBlur), typeof(ScreenSpaceReflections), typeof(Vignette) },
                volume.sharedProfile.settings.Select(effect => effect.GetType()));
            // GetFields includes the inherited enabled, so every parameter of every effect,
            // enabled too, must have its override on.
            Assert.All(volume.sharedProfile.settings.SelectMany(effect => effect.GetType().GetFields().Select(field => (ParameterOverride)field.GetValue(effect))),
                parameter => Assert.True(parameter.overrideState));

            var file = File.ReadAllLines(ConfigPath);
            // Save writes one Key = value line per bound entry, so 49 matches the 49 entries
            // listed in ResetButtonsWriteTheirValuesToConfigAndProfile.
            Assert.Equal(49, file.Count(line => line.Contains(" = ")));
            Assert.Contains("Strength = 0.25", file);
            Assert.Contains("Mode = 3", file);
            Assert.Contains("Intensity = 0.1976002", file);

            // Sub-page GUIDs are the plug-in GUID, a dot and a suffix; stripping that prefix gives
            // e.g. AO and leaves the main page's GUID whole.
            Assert.Equal(new[] { "VELREZO.CustomizablePostProcessing", "AO", "AA", "AE", "Bloom", "CA", "CG", "DOF", "G", "LD", "V" },
                ModSettingsManager.pages.Select(page => page.guid.Replace("VELREZO.CustomizablePostProcessing.", "")));
            Assert.All(ModSettingsManager.pages, page => Assert.Equal("texCPPIcon.png", page.icon.name));

            // Without the options menu, a soft dependency, the plug-in loads all the same.
            Load("[General]\nStrength = 0.5\n", options: false);
            // With no menu GUID in PluginInfos no page is registered, yet the volume still takes
            // its weight from the new file.
            Assert.Empty(ModSettingsManager.pages);
            Assert.Equal(0.5f, Main.ppHolder.GetComponent<PostProcessVolume>().weight);
        }

        [Fact]
        public void EachPageHoldsItsOwnEntriesAndResetButton()
        {
            Load();

            var bound = new List<ConfigEntryBase>();
            foreach (var page in ModSettingsManager.pages)
            {
                // The main page shows the General section; every other page's name equals its
                // section.
                var section = page.guid == Main.PluginGUID ? "General" : page.name;
                // Sliders and checkboxes have a public entry field; buttons have none, so GetField
                // gives null and OfType drops it.
                var entries = page.options.Select(option => option.GetType().GetField("entry")?.GetValue(option)).OfType<ConfigEntryBase>().ToList();
                Assert.All(entries, entry => Assert.Equal(section, entry.Definition.Section));
                bound.AddRange(entries);
                // The Antialiasing page has no Reset button; every other page must end with one
                // whose category is its section.
                if (section != "Antialiasing")
                {
                    var button = Assert.IsType<GenericButtonOption>(page.options.Last());
                    Assert.Equal(section, button.category);
                    Assert.Equal("Reset to default", button.buttonText);
                }
            }
            // Every entry of Main must appear on some page and no page may show any other;
            // Distinct allows an entry shown twice.
            Assert.Equal(Entries().OrderBy(Text), bound.Distinct().OrderBy(Text));
        }

        [Fact]
        public void FixedUpdateCopiesConfigIntoTheProfile()
        {
            // Randomize false keeps the offsets out, so each parameter must equal its entry
            // exactly.
            var main = Load("[Bloom]\nThreshold = 7.5\n[General]\nRandomize = false\n");
            Main.Weight.Value = 0.3f;
            float next = 10f;
            // Floats get 10, 11, 12 and so on, all different, so a parameter copied from the wrong
            // entry fails; bools flip, Threshold keeps the 7.5 from the file and the int Mode is
            // left alone.
            foreach (var entry in Entries().Where(entry => entry.Definition.Section != "General" && entry.Definition.Key != "Threshold"))
            {
                if (entry is ConfigEntry<float> number)
                {
                    number.Value = next++;
                }
                else if (entry is ConfigEntry<bool> flag)
                {
                    flag.Value = !flag.Value;
                }
            }
            // Set to values FixedUpdate must overwrite: enabled true, Ultra, Progressive and
            // Classic, asserted below.
            Main.grading.enabled.value = false;
            Main.ao.quality.value = AmbientOcclusionQuality.Medium;
            Main.autoex.eyeAdaptation.value = EyeAdaptation.Fixed;
            Main.vign.mode.value = VignetteMode.Masked;

            main.FixedUpdate();

            Assert.Equal(7.5f, Main.bloom.threshold.value);
            Assert.Equal(0.3f, Main.ppHolder.GetComponent<PostProcessVolume>().weight);
            Assert.True(Main.grading.enabled.value);
            Assert.Equal(AmbientOcclusionQuality.Ultra, Main.ao.quality.value);
            Assert.Equal(EyeAdaptation.Progressive, Main.autoex.eyeAdaptation.value);
            Assert.Equal(VignetteMode.Classic, Main.vign.mode.value);
            // Each pair is a profile value and the entry it must come from; gain's four components
            // each have their own entry.
            var copied = new (object parameter, ConfigEntryBase entry)[]
            {
                (Main.grading.hueShift.value, Main.ColorGradingHueShift),
                (Main.grading.postExposure.value, Main.ColorGradingPostExposure),
                (Main.grading.saturation.value, Main.ColorGradingSaturation),
                (Main.grading.contrast.value, Main.ColorGradingContrast),
                (Main.grading.gain.value.x, Main.ColorGradingGain1),
                (Main.grading.gain.value.y, Main.ColorGradingGain2),
                (Main.grading.gain.value.z, Main.ColorGradingGain3),
                (Main.grading.gain.value.w, Main.ColorGradingGain4),
                (Main.grading.temperature.value, Main.ColorGradingTemperature),
                (Main.grading.tint.value, Main.ColorGradingTint),
                (Main.bloom.intensity.value, Main.BloomIntensity),
                (Main.bloom.softKnee.value, Main.BloomSoftKnee),
                (Main.lensdist.intensity.value, Main.LensDistortionIntensity),
                (Main.lensdist.scale.value, Main.LensDistortionScale),
                (Main.lensdist.intensityX.value, Main.LensDistortionIntensityX),
                (Main.lensdist.intensityY.value, Main.LensDistortionIntensityY),
                (Main.ao.thicknessModifier.value, Main.AmbientOcclusionThickness),
                (Main.ao.intensity.value, Main.AmbientOcclusionIntensity),
                (Main.ao.ambientOnly.value, Main.AmbientOcclusionAmbientOnly),
                (Main.autoex.filtering.value.x, Main.AutoExposureFiltering1),
                (Main.autoex.filtering.value.y, Main.AutoExposureFiltering2),
                (Main.autoex.minLuminance.value, Main.AutoExposureMinimum),
                (Main.autoex.maxLuminance.value, Main.AutoExposureMaximum),
                (Main.autoex.speedDown.value, Main.AutoExposureSpeedDown),
                (Main.autoex.speedUp.value, Main.AutoExposureSpeedUp),
                (Main.chromab.fastMode.value, Main.ChromaticAberrationFastMode),
                (Main.chromab.intensity.value, Main.ChromaticAberrationIntensity),
                (Main.dof.focusDistance.value, Main.DepthOfFieldFocusDistance),
                (Main.dof.aperture.value, Main.DepthOfFieldAperture),
                (Main.dof.focalLength.value, Main.DepthOfFieldFocalLength),
                (Main.grain.size.value, Main.GrainSize),
                (Main.grain.intensity.value, Main.GrainIntensity),
                (Main.grain.colored.value, Main.GrainColored),
                (Main.grain.lumContrib.value, Main.GrainLuminanceContribution),
                (Main.vign.rounded.value, Main.VignetteRounded),
                (Main.vign.roundness.value, Main.VignetteRoundness),
                (Main.vign.smoothness.value, Main.VignetteSmoothness),
                (Main.vign.intensity.value, Main.VignetteIntensity),
            };
            // Equal compares boxed values, so the parameter must also hold the entry's type, float
            // with float and bool with bool.
            Assert.All(copied, pair => Assert.Equal(pair.entry.BoxedValue, pair.parameter));
        }

        [Fact]
        public void RandomizeAddsTheStageOffsetsOnlyWhenOn()
        {
            var main = Load();
            // A fixed seed makes the offsets rolled at the stage start below repeatable.
            Main.random = new System.Random(7);
            new GameObject("Run").AddComponent<RoR2.Run>().GenerateStageRNG();

            main.FixedUpdate();
            // With Randomize on each value is its default plus its offset: contrast 50 +
            // RandomContrast, gain 1 + each colour offset with w kept at 2.866662, and the
            // vignette colour is the three offsets cast to bytes with alpha 255.
            Assert.Equal(new Color32((byte)Main.RandomVignetteColor1, (byte)Main.RandomVignetteColor2, (byte)Main.RandomVignetteColor3, 255), Main.vign.color.value);
            Assert.Equal(0f + Main.RandomVignetteIntensity, Main.vign.intensity.value);
            Assert.Equal(50f + Main.RandomContrast, Main.grading.contrast.value);
            Assert.Equal(new Vector4(1f + Main.RandomRed, 1f + Main.RandomGreen, 1f + Main.RandomBlue, 2.866662f), Main.grading.gain.value);
            Assert.Equal(0f + Main.RandomTemp, Main.grading.temperature.value);
            Assert.Equal(0f + Main.RandomTint, Main.grading.tint.value);
            Assert.Equal(0.1976002f + Main.RandomBloom, Main.bloom.intensity.value);

            // Turning Randomize off brings every value back exactly to its default, so FixedUpdate
            // sets each parameter afresh rather than adding to what it held.
            Main.Randomize.Value = false;
            main.FixedUpdate();
            Assert.Equal(new Color32(0, 0, 0, 255), Main.vign.color.value);
            Assert.Equal(0f, Main.vign.intensity.value);
            Assert.Equal(50f, Main.grading.contrast.value);
            Assert.Equal(new Vector4(1f, 1f, 1f, 2.866662f), Main.grading.gain.value);
            Assert.Equal(0f, Main.grading.temperature.value);
            Assert.Equal(0f, Main.grading.tint.value);
            Assert.Equal(0.1976002f, Main.bloom.intensity.value);
        }

        [Fact]
        public void NewStageRollsOffsetsWithinTheVariancesAndRunsTheGame()
        {
            // Variances of 0 must give offsets of exactly 0; the others bound their offsets as
            // asserted below, e.g. a temperature variance of 2 allows -2 up to 1.
            Load("[General]\nRandom Contrast Variance = 0\nRandom Red Gain Variance = 0.05\nRandom Green Gain Variance = 3\nRandom Blue Gain Variance = 0\n" +
                "Random Temperature Variance = 2\nRandom Tint Variance = 0\nRandom Vignette Intensity Variance = 0.03\n");
            for (int stage = 0; stage < 300; stage++)
            {
                // Every offset is set to 1000, outside all ranges, so one the stage start did not
                // roll again fails its check.
                foreach (var offset in typeof(Main).GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.FieldType == typeof(float)))
                {
                    offset.SetValue(null, 1000f);
                }
                var run = new GameObject("Run").AddComponent<RoR2.Run>();
                run.GenerateStageRNG();
                // stageRng is set only by the game's own body, so the hooks must have called orig.
                Assert.NotNull(run.stageRng);
                Assert.Equal(0f, Main.RandomContrast);
                Assert.Equal(0f, Main.RandomBlue);
                Assert.Equal(0f, Main.RandomTint);
                Assert.InRange(Main.RandomRed, -0.0501f, 0.0401f);
                Assert.InRange(Main.RandomGreen, -3.001f, 2.991f);
                Assert.InRange(Main.RandomTemp, -2f, 1f);
                Assert.InRange(Main.RandomVignetteIntensity, 0f, 0.0201f);
                // Rounded to one decimal, the bloom offset must be one of the seven values from
                // -0.5 to 0.1.
                Assert.Contains((float)Math.Round(Main.RandomBloom, 1), new[] { -0.5f, -0.4f, -0.3f, -0.2f, -0.1f, 0f, 0.1f });
                Assert.All(new[] { Main.RandomVignetteColor1, Main.RandomVignetteColor2, Main.RandomVignetteColor3 }, color => Assert.InRange(color, 0f, 254f));
            }
        }

        [Fact]
        public void CameraRigGetsTheModesAntialiasingAndStarts()
        {
            Load();
            // Modes 0 to 3 each select an antialiasing; -1 and 4, one on each side, must leave the
            // layer as it was.
            for (int mode = -1; mode <= 4; mode++)
            {
                Main.Mode.Value = mode;
                var camera = new GameObject("Scene Camera");
                var layer = camera.AddComponent<PostProcessLayer>();
                // (mode + 5) % 4 gives 1, 2, 3, 0 for modes 0 to 3, so each starts from another
                // setting than the one it must select; -1 gives 0 and 4 gives 1.
                var before = (PostProcessLayer.Antialiasing)((mode + 5) % 4);
                layer.antialiasingMode = before;
                // Mode 1 must clear fastMode, and out-of-range modes must leave it true.
                layer.fastApproximateAntialiasing.fastMode = true;
                var rig = new GameObject("Camera Rig").AddComponent<CameraRigController>();
                // The camera shares an object with the layer, so GetComponent on sceneCam reaches
                // that layer.
                rig.sceneCam = camera.AddComponent<UnityEngine.Camera>();

                rig.Start();

                // started is set only by the game's own Start, so the hooks must have called orig.
                Assert.True(rig.started);
                var taa = layer.temporalAntialiasing;
                switch (mode)
                {
                    case 0:
                        Assert.Equal(PostProcessLayer.Antialiasing.None, layer.antialiasingMode);
                        break;
                    case 1:
                        Assert.Equal(PostProcessLayer.Antialiasing.FastApproximateAntialiasing, layer.antialiasingMode);
                        Assert.False(layer.fastApproximateAntialiasing.fastMode);
                        break;
                    case 2:
                        Assert.Equal(PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing, layer.antialiasingMode);
                        Assert.Equal(SubpixelMorphologicalAntialiasing.Quality.High, layer.subpixelMorphologicalAntialiasing.quality);
                        break;
                    case 3:
                        Assert.Equal(PostProcessLayer.Antialiasing.TemporalAntialiasing, layer.antialiasingMode);
                        Assert.Equal((0.75f, 0.35f, 0.85f, 0.55f), (taa.jitterSpread, taa.sharpness, taa.stationaryBlending, taa.motionBlending));
                        break;
                    // Out of range, the layer keeps its starting mode and field defaults: SMAA
                    // quality Low and TAA values 0.
                    default:
                        Assert.Equal(before, layer.antialiasingMode);
                        Assert.True(layer.fastApproximateAntialiasing.fastMode);
                        Assert.Equal(SubpixelMorphologicalAntialiasing.Quality.Low, layer.subpixelMorphologicalAntialiasing.quality);
                        Assert.Equal((0f, 0f, 0f, 0f), (taa.jitterSpread, taa.sharpness, taa.stationaryBlending, taa.motionBlending));
                        break;
                }
            }
        }

        [Fact]
        public void ResetButtonsWriteTheirValuesToConfigAndProfile()
        {
            var main = Load();
            // Every float becomes 123 and every bool flips, so each reset must write a value back.
            foreach (var entry in Entries())
            {
                if (entry is ConfigEntry<float> number)
                {
                    number.Value = 123f;
                }
                else if (entry is ConfigEntry<bool> flag)
                {
                    flag.Value = !flag.Value;
                }
            }

            // The Antialiasing page has no Reset button, which is why the int Mode was left alone
            // above.
            foreach (var button in ModSettingsManager.pages.SelectMany(page => page.options).OfType<GenericButtonOption>())
            {
                button.Press();
            }
            main.FixedUpdate();

            // Threshold 0 and weight 1 in the profile show the reset values reach it through
            // FixedUpdate.
            Assert.Equal(0f, Main.bloom.threshold.value);
            Assert.Equal(1f, Main.ppHolder.GetComponent<PostProcessVolume>().weight);
            var expected = new[]
            {
                "Ambient Occlusion.Thickness = 0", "Ambient Occlusion.Intensity = 0.4", "Ambient Occlusion.Ambient Only = False",
                "Antialiasing.Mode = 3",
                "Auto Exposure.Darkness Filter = 0", "Auto Exposure.Brightness Filter = 0", "Auto Exposure.Minimum = 0",
                "Auto Exposure.Maximum = 0", "Auto Exposure.Speed Down = 2", "Auto Exposure.Speed Up = 1",
                "Bloom.Intensity = 0.1976002", "Bloom.Soft Knee = 0", "Bloom.Threshold = 0",
                "Chromatic Aberration.Fast Mode = False", "Chromatic Aberration.Intensity = 0",
                "Color Grading.Contrast = 50", "Color Grading.Red Gain = 1", "Color Grading.Green Gain = 1", "Color Grading.Blue Gain = 1",
                "Color Grading.White Gain = 2.866662", "Color Grading.Hue Shift = 0", "Color Grading.Post Exposure = 0",
                "Color Grading.Saturation = -9.610426", "Color Grading.Temperature = 0", "Color Grading.Tint = 0",
                "Depth Of Field.Focus Distance = 5", "Depth Of Field.Focal Length = 0", "Depth Of Field.Aperture = 15",
                "Grain.Colored = True", "Grain.Intensity = 0", "Grain.Luminance Contribution = 0", "Grain.Size = 0",
                "Lens Distortion.Intensity = 0", "Lens Distortion.X Intensity = 0", "Lens Distortion.Y Intensity = 0", "Lens Distortion.Scale = 1",
                "Vignette.Intensity = 0", "Vignette.Roundness = 1", "Vignette.Smoothness = 0.2", "Vignette.Rounded = False",
                "General.Strength = 1", "General.Randomize = True", "General.Random Contrast Variance = 25",
                "General.Random Red Gain Variance = 2", "General.Random Green Gain Variance = 2", "General.Random Blue Gain Variance = 2",
                "General.Random Temperature Variance = 15", "General.Random Tint Variance = 15", "General.Random Vignette Intensity Variance = 0.3",
            };
            Assert.Equal(expected.OrderBy(line => line), Entries().Select(Text).OrderBy(line => line));

            // The next start reads the reset values back from the config file.
            Load();
            Assert.Equal(expected.OrderBy(line => line), Entries().Select(Text).OrderBy(line => line));
        }

        [Fact]
        public void ControllerFindsTheVolumeOfItsOwnObjectAtStart()
        {
            Load();
            var controller = Main.ppHolder.GetComponent<CustomizablePostProcessingController>();
            // Nothing calls the controller's Start while loading, so the volume is still unset.
            Assert.Null(controller.volume);

            controller.Start();

            // Start takes the volume from the controller's own object: the same instance, not a
            // copy.
            Assert.Same(Main.ppHolder.GetComponent<PostProcessVolume>(), controller.volume);
        }
    }
}
