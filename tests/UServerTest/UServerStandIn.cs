using CoreHelper;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Stubs.Device;
using Stubs.Servers;

namespace SI.ControllerNetworkLayer.UServer
{
    /// <summary>
    /// Starts the UServer stand-in on 127.0.0.1 for UServerTest and points the UServer address at it.
    /// </summary>
    [TestClass]
    public class UServerStandIn
    {
        private static ControllerServer _server;

        [AssemblyInitialize]
        public static void Start(TestContext context)
        {
            _server = new ControllerServer(new DeviceStore());
            _server.Start();
            RestHelper.UServerAddress = _server.DeviceKey;
        }

        [AssemblyCleanup]
        public static void Stop()
        {
            _server.Dispose();
        }
    }
}
