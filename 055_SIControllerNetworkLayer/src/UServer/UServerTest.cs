/*
 * Calls UServerAPI's controller-list query through its singleton and asserts only that the
 * returned list is not null.
 */
using Common.Log;
using Common.Model;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using Singleton;

namespace SI.ControllerNetworkLayer.UServer
{
    [TestClass]
    public class UServerTest
    {
        [TestMethod]
        public void GetControllerListTest()
        {
            var list = NormalSingleton<UServerAPI>.Instance.GetControllerList();
            Assert.IsNotNull(list);
        }
    }
}
