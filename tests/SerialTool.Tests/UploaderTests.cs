/*
 * Runs one Uploader against a local TestPlatform that stands in for the gateway API, through three
 * cases: an accepted reading, a refused reading, and a reading sent after the platform has
 * stopped. Upload returns before the result is known. The test therefore waits for
 * OnDataListChanged before it reads the status written back onto each SendEntity. List and
 * ErrorList build up across all three cases.
 */
using System;
using System.Threading;
using MIMETIA.SerialTool.BL;
using MIMETIA.SerialTool.Models;
using MIMETIA.SerialTool.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIMETIA.SerialTool.Tests
{
    public class UploaderTests
    {
        [Fact]
        public void UploadEndsInListWithThePlatformsAnswerAndARefusalOrNoAnswerIsRetriedOnceThenFailed()
        {
            using (var platform = new TestPlatform())
            {
                Settings.Default.APIUrl = platform.Url + "/api/V1/gateway/Updatesensors/";
                platform.Answer = body => body.Contains("bad")
                    ? "{\"successful\":false,\"message\":\"refused\"}"
                    : "{\"successful\":true,\"message\":\"stored\"}";
                var uploader = new Uploader();
                var changed = new AutoResetEvent(false);
                // An AutoResetEvent resets itself after each successful WaitOne, so each wait
                // below matches a new list change.
                uploader.OnDataListChanged += (sender, e) => changed.Set();

                var good = new SendEntity { ReceiveData = "42", ReceiveTime = DateTime.Now };
                uploader.Upload(good, "key", "07", "A", 0);
                Assert.True(changed.WaitOne(10000));
                var request = platform.Next();
                // The gateway number given to Upload is appended to the configured APIUrl.
                Assert.Equal("/api/V1/gateway/Updatesensors/07", request.Target);
                Assert.Equal("key", request.Headers["userkey"]);
                Assert.Contains("\"autoNo\":\"A\"", request.Body);
                Assert.Contains("\"data\":\"42\"", request.Body);
                Assert.Equal("Successful", good.UploadStatus);
                Assert.Equal("stored", good.UploadMessage);

                var bad = new SendEntity { ReceiveData = "bad", ReceiveTime = DateTime.Now };
                uploader.Upload(bad, "key", "07", "A", 0);
                Assert.True(changed.WaitOne(10000));
                // The refused reading is expected to cause two requests: the first try and its
                // single retry.
                platform.Next();
                platform.Next();
                Assert.Equal("Failed", bad.UploadStatus);
                Assert.Equal("refused", bad.UploadMessage);
                Assert.Equal(new[] { good, bad }, uploader.List);
                Assert.Equal(new[] { bad }, uploader.ErrorList);

                // Once the platform stops, the third upload gets no answer. The longer 30 s wait
                // leaves room for both of its tries to fail.
                platform.Dispose();
                var unreachable = new SendEntity { ReceiveData = "1", ReceiveTime = DateTime.Now };
                uploader.Upload(unreachable, "key", "07", "A", 0);
                Assert.True(changed.WaitOne(30000));
                Assert.Equal("Failed", unreachable.UploadStatus);
                Assert.NotEmpty(unreachable.UploadMessage);
                Assert.Equal(2, uploader.ErrorList.Count);
            }
        }
    }
}
