/*
 * Checks that mapping port 8090 succeeds and that the out-of-range external port 70000 comes back
 * unsuccessful with the router's refusal.
 */
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class UpnpHelperTests
    {
        [Fact]
        public void SetUpnpPortMapsAPortAndReturnsTheRoutersRefusal()
        {
            Assert.True(UpnpHelper.SetUpnpPort(8090, 8090).Successful);
            var refused = UpnpHelper.SetUpnpPort(70000, 8090);
            Assert.False(refused.Successful);
            Assert.Contains("refused", refused.Message);
        }
    }
}
