using System;
using System.Linq;
using System.Reflection;
using ChipCommon.Attributes;
using ChipCommon.Factory;
using Nova.DMLayer.Object;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// A driver-chip plug-in as ChipCommon's loader finds it: listed by its [assembly: Chip] name,
    /// loaded from its folder bin/Resource/ChipLib/&lt;LogicalName&gt;_Dic/ into the loader's cache.
    /// </summary>
    internal static class ChipPlugins
    {
        public static Assembly Load(string chipName, string logicalName)
        {
            Assert.Contains(ChipFactoryHelper.GetAllChipAssemblys(), c => c.ChipName == chipName);
            return CommonConstValue.loadedAssemblies.Single(a => a.Key.Contains(logicalName + "_Dic")).Value;
        }

        /// <summary>The [ChipPlugin] of a type of the plug-in (the type the loader picks by it).</summary>
        public static ChipPluginAttribute Attribute(Assembly plugin, string type)
        {
            return plugin.GetType(type, true).GetCustomAttribute<ChipPluginAttribute>();
        }

        public static object CallStatic(Assembly plugin, string type, string method, params object[] args)
        {
            return plugin.GetType(type, true).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        public static object Create(Assembly plugin, string type, params object[] args)
        {
            return Activator.CreateInstance(plugin.GetType(type, true), args);
        }
    }
}
