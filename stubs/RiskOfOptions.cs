// Stand-in for the RiskOfOptions options-menu mod: it keeps the registered pages and their options in
// order, so a host can list them and press their buttons. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Configuration;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using UnityEngine;
using UnityEngine.Events;

namespace RiskOfOptions
{
    public class ModPage
    {
        public string guid;
        public string name;
        public Sprite icon;
        public readonly List<BaseOption> options = new List<BaseOption>();
    }

    public static class ModSettingsManager
    {
        /// <summary>
        /// Every page in the order it was first named.
        /// </summary>
        public static readonly List<ModPage> pages = new List<ModPage>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetModIcon(Sprite icon)
        {
            CallerPage(Assembly.GetCallingAssembly()).icon = icon;
        }

        public static void SetModIcon(Sprite icon, string modGuid, string modName)
        {
            Page(modGuid, modName).icon = icon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOption(BaseOption option)
        {
            CallerPage(Assembly.GetCallingAssembly()).options.Add(option);
        }

        public static void AddOption(BaseOption option, string modGuid, string modName)
        {
            Page(modGuid, modName).options.Add(option);
        }

        private static ModPage CallerPage(Assembly caller)
        {
            var plugin = caller.GetTypes()
                .Select(type => (BepInPlugin)Attribute.GetCustomAttribute(type, typeof(BepInPlugin)))
                .First(attribute => attribute != null);
            return Page(plugin.GUID, plugin.Name);
        }

        private static ModPage Page(string guid, string name)
        {
            var page = pages.FirstOrDefault(p => p.guid == guid);
            if (page == null)
            {
                page = new ModPage { guid = guid, name = name };
                pages.Add(page);
            }
            return page;
        }
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class StepSliderConfig
    {
        public float increment;
        public float min;
        public float max;
    }

    public class IntSliderConfig
    {
        public int min;
        public int max;
    }

    public class CheckBoxConfig
    {
        public string description;
    }
}

namespace RiskOfOptions.Options
{
    /// <summary>
    /// Empty here; the mod's BaseOption also carries the owning mod's GUID and name and the
    /// option's category, name and description.
    /// </summary>
    public abstract class BaseOption
    {
    }

    public class StepSliderOption : BaseOption
    {
        public readonly ConfigEntry<float> entry;
        public readonly StepSliderConfig config;

        public StepSliderOption(ConfigEntry<float> entry, StepSliderConfig config)
        {
            this.entry = entry;
            this.config = config;
        }
    }

    public class IntSliderOption : BaseOption
    {
        public readonly ConfigEntry<int> entry;
        public readonly IntSliderConfig config;

        public IntSliderOption(ConfigEntry<int> entry, IntSliderConfig config)
        {
            this.entry = entry;
            this.config = config;
        }
    }

    public class CheckBoxOption : BaseOption
    {
        public readonly ConfigEntry<bool> entry;
        public readonly CheckBoxConfig config;

        public CheckBoxOption(ConfigEntry<bool> entry, CheckBoxConfig config = null)
        {
            this.entry = entry;
            this.config = config;
        }
    }

    public class GenericButtonOption : BaseOption
    {
        public readonly string name;
        public readonly string category;
        public readonly string description;
        public readonly string buttonText;
        public readonly UnityAction onButtonPressed;

        public GenericButtonOption(string name, string category, string description, string buttonText, UnityAction onButtonPressed)
        {
            this.name = name;
            this.category = category;
            this.description = description;
            this.buttonText = buttonText;
            this.onButtonPressed = onButtonPressed;
        }

        public void Press()
        {
            onButtonPressed();
        }
    }
}
