/*
 * Checks that GatewayUpdate sends its request through the process-wide default proxy to the
 * gateway update endpoint. The request must carry the configured user key and the API address in
 * its body. The test also checks that GatewayUpdate reports both success and the platform's
 * refusal message. The proxy and the certificate callback are global, so the finally block
 * restores them.
 */
using System.Net;
using MIMETIA.SerialTool.Properties;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class WebAPIHelperTests
    {
        [Fact]
        public void GatewayUpdatePostsThroughTheProxyAndReturnsARefusal()
        {
            // Saved so the finally block can put the original proxy back.
            var proxy = WebRequest.DefaultWebProxy;
            using (var platform = new TestPlatform())
            {
                WebRequest.DefaultWebProxy = new WebProxy(platform.Url);
                // Trust the platform's own certificate, as a machine would trust the real one.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => certificate.GetCertHashString() == platform.Certificate.Thumbprint;
                Settings.Default.UserKey = "key";
                try
                {
                    var result = WebAPIHelper.GatewayUpdate("07", "127.0.0.1:8090");
                    var request = platform.Next();
                    // Tunnel holds the host and port of the CONNECT request the proxy received,
                    // which shows that the HTTPS call went through it.
                    Assert.Equal("www.zalnelor50.example:443", request.Tunnel);
                    Assert.EndsWith("/api/v1/gateway/update/07", request.Target);
                    Assert.Equal("key", request.Headers["userkey"]);
                    Assert.Contains("\"apiAddress\":\"127.0.0.1:8090\"", request.Body);
                    Assert.True(result.Successful);

                    // From here on, every request is refused, whatever its body.
                    platform.Answer = body => "{\"successful\":false,\"message\":\"unknown gateway\"}";
                    result = WebAPIHelper.GatewayUpdate("08", "127.0.0.1:8090");
                    Assert.False(result.Successful);
                    Assert.Equal("unknown gateway", result.Message);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                    ServicePointManager.ServerCertificateValidationCallback = null;
                }
            }
        }
    }
}
