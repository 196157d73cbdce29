using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace EmbeddedHardwareRobotics.Tests
{
    internal static class ClientConfigurationKeeper
    {
        /// <summary>
        /// Under Mono, System.Web's WebConfigurationManager, built the first time anything in the
        /// process reaches it (RestSharp 106's HttpUtility calls in 055, for one), puts its own
        /// configuration system in ConfigurationManager's place: from then on appSettings come from a
        /// web.config the tests do not have and read empty. Build it here, before any test, and put
        /// the client configuration system (the tests' App.config) back.
        /// </summary>
        [ModuleInitializer]
        internal static void Keep()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            Type web = Type.GetType("System.Web.Configuration.WebConfigurationManager, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false);
            if (field == null || web == null)
                return;
            object client = field.GetValue(null);
            MethodInfo init = web.GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (init == null)
                return;
            init.Invoke(null, null);
            field.SetValue(null, client);
        }
    }
}
