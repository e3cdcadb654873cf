// The start: plays the mod loader's and the game's part for the plug-in. It loads the plug-in, lists
// the options menu, presses the Reset buttons named on the command line, starts a stage and a camera
// rig, runs one FixedUpdate and prints what would be rendered. The config file is
// BepInEx/config/VELREZO.CustomizablePostProcessing.cfg under the current folder.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using CustomizablePostProcessing;
using RiskOfOptions;
using RiskOfOptions.Options;
using RoR2;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The options menu is installed, so the loader has loaded it first. Then it adds the
            // plug-in to a game object, which runs its Awake.
            Chainloader.PluginInfos["com.rune580.riskofoptions"] = new PluginInfo();
            var main = new GameObject("BepInEx_Manager").AddComponent<Main>();

            // The options menu.
            foreach (var page in ModSettingsManager.pages)
            {
                Console.WriteLine($"Page {page.guid} \"{page.name}\" icon {page.icon?.name}");
                foreach (var option in page.options)
                {
                    switch (option)
                    {
                        case StepSliderOption slider:
                            Console.WriteLine($"    {slider.entry.Definition}: min {slider.config.min}, max {slider.config.max}, step {slider.config.increment}");
                            break;
                        case IntSliderOption slider:
                            Console.WriteLine($"    {slider.entry.Definition}: min {slider.config.min}, max {slider.config.max}");
                            break;
                        case CheckBoxOption box:
                            Console.WriteLine($"    {box.entry.Definition}: checkbox");
                            break;
                        case GenericButtonOption button:
                            Console.WriteLine($"    button \"{button.buttonText}\" of {button.category}");
                            break;
                    }
                }
            }

            // The player presses the Reset button of each category named.
            var buttons = ModSettingsManager.pages.SelectMany(page => page.options).OfType<GenericButtonOption>().ToList();
            foreach (var category in args)
            {
                var button = buttons.FirstOrDefault(b => b.category == category);
                if (button == null)
                {
                    Console.Error.WriteLine($"No Reset button for category \"{category}\"");
                    continue;
                }
                Console.WriteLine($"Pressing \"{button.buttonText}\" of {category}");
                button.Press();
            }

            // The game: a stage starts, a camera rig starts, the holder's components start, one fixed step.
            new GameObject("Run").AddComponent<RoR2.Run>().GenerateStageRNG();
            var cameraObject = new GameObject("Scene Camera");
            var camera = cameraObject.AddComponent<Camera>();
            var layer = cameraObject.AddComponent<PostProcessLayer>();
            var rig = new GameObject("Camera Rig").AddComponent<CameraRigController>();
            rig.sceneCam = camera;
            rig.Start();
            var holder = CustomizablePostProcessing.Main.ppHolder;
            holder.GetComponent<CustomizablePostProcessingController>().Start();
            main.FixedUpdate();

            // What would be rendered.
            var volume = holder.GetComponent<PostProcessVolume>();
            Console.WriteLine($"Volume on \"{holder.name}\": global {volume.isGlobal}, priority {volume.priority}, weight {volume.weight}, layer {holder.layer}");
            Console.WriteLine($"Profile {volume.sharedProfile.name}");
            foreach (var effect in volume.sharedProfile.settings)
            {
                Console.WriteLine($"  {effect.name}");
                foreach (var field in effect.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var parameter = field.GetValue(effect);
                    var value = parameter.GetType().GetField("value").GetValue(parameter);
                    Console.WriteLine($"    {field.Name} = {value} (override {((ParameterOverride)parameter).overrideState})");
                }
            }
            Console.Write($"Camera antialiasing {layer.antialiasingMode}");
            switch (layer.antialiasingMode)
            {
                case PostProcessLayer.Antialiasing.FastApproximateAntialiasing:
                    Console.Write($": fastMode {layer.fastApproximateAntialiasing.fastMode}");
                    break;
                case PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing:
                    Console.Write($": quality {layer.subpixelMorphologicalAntialiasing.quality}");
                    break;
                case PostProcessLayer.Antialiasing.TemporalAntialiasing:
                    var taa = layer.temporalAntialiasing;
                    Console.Write($": jitterSpread {taa.jitterSpread}, sharpness {taa.sharpness}, stationaryBlending {taa.stationaryBlending}, motionBlending {taa.motionBlending}");
                    break;
            }
            Console.WriteLine();
        }
    }
}
