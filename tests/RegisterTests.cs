using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void SetsThenClearsTheStartupEntry()
        {
            // Main is non-public and static, so it is called by reflection on the Register
            // assembly loaded by name.
            MethodInfo main = Assembly.Load("Register").GetType("Register.SetRegedit")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

            // The arguments are "True" to add or "False" to remove, then the value name, then the
            // path. The values go under the local machine's Run key.
            main.Invoke(null, new object[] { new[] { "True", "EhrTestApp", "/opt/app/x.exe" } });
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(run))
                Assert.Equal("/opt/app/x.exe", key.GetValue("EhrTestApp"));

            main.Invoke(null, new object[] { new[] { "False", "EhrTestApp", "/opt/app/x.exe" } });
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(run))
                Assert.Null(key.GetValue("EhrTestApp"));
        }
    }
}
