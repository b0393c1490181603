/*
 * Drives the ambient utilities against AmbientServer, a local HTTP server whose handler builds
 * each reply from the request and whose Requests list records what arrived. CLHttpRequest finds
 * the server through the process-wide CURL_SERVER_URI variable, so each request test sets it
 * before building its request. The downloader tests instead pass the server's URI directly and
 * write under a per-test temporary folder that Dispose removes. The device tests call the screen,
 * image and hash helpers directly with fixed inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.Ambient.Util;
using Xunit;

namespace FrontEnd.Tests.AmbientUtil
{
    public class CLHttpRequestTests
    {
        [Fact]
        public async Task RequestGoesToTheApiWithItsParametersAndReturnsTheBody()
        {
            // The handler echoes the request path, so the asserted body proves the request reached
            // the server at the path it was given.
            using var server = new AmbientServer((req, resp) => Task.FromResult("{\"ok\":\"" + req.Url.AbsolutePath + "\"}"));
            Environment.SetEnvironmentVariable("CURL_SERVER_URI", server.Uri);
            var request = new CLHttpRequest("/ambient/v1/items") { Parameter = new Dictionary<string, string> { { "size", "10" } } };

            Assert.Equal("{\"ok\":\"/ambient/v1/items\"}", await request.GetResponseAsync());
            // Assert.Single also requires that exactly one request arrived, so a successful reply
            // is not retried; that recorded request must contain size=10.
            Assert.Contains("size=10", Assert.Single(server.Requests));
        }

        [Fact]
        public async Task AParameterValueWithReservedCharactersReachesTheServerWhole()
        {
            // The server reads q back through its own query parsing and echoes it, so the value
            // only comes back whole if it was escaped on the way out.
            using var server = new AmbientServer((req, resp) => Task.FromResult("{\"q\":\"" + req.QueryString["q"] + "\"}"));
            Environment.SetEnvironmentVariable("CURL_SERVER_URI", server.Uri);
            // The value holds a space and an ampersand; an unescaped & would split it into two
            // parameters and cut the echoed value short.
            var request = new CLHttpRequest("/ambient/v1/search") { Parameter = new Dictionary<string, string> { { "q", "rock & roll" } } };

            Assert.Equal("{\"q\":\"rock & roll\"}", await request.GetResponseAsync());
        }

        [Fact]
        public async Task ServerErrorIsTriedThreeTimesThenFails()
        {
            using var server = new AmbientServer((req, resp) =>
            {
                // Every attempt gets status 400 with a failure body, so no attempt succeeds and
                // the request keeps trying until its limit.
                resp.StatusCode = 400;
                return Task.FromResult("{\"rsp\":{\"status\":\"fail\",\"err\":{\"code\":\"1674513\",\"msg\":\"Unsupported Country\"}}}");
            });
            Environment.SetEnvironmentVariable("CURL_SERVER_URI", server.Uri);

            // ThrowsAsync demands the exact Exception type, not a subclass, carrying the message
            // that ends the retries.
            var e = await Assert.ThrowsAsync<Exception>(() => new CLHttpRequest("/ambient/v1/fail").GetResponseAsync());
            Assert.Equal("retry count exceeded", e.Message);
            // Three recorded requests pin the retry limit; changing that count breaks this
            // assertion.
            Assert.Equal(3, server.Requests.Count);
        }

        [Fact]
        public async Task CancelledRequestIsNotRetried()
        {
            // The token is cancelled before the call, so the cancellation has to surface instead
            // of a retry-exhaustion failure; ThrowsAnyAsync also accepts subclasses such as
            // TaskCanceledException.
            var cts = new CancellationTokenSource();
            cts.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => new CLHttpRequest("/ambient/v1/items") { CancellationToken = cts.Token }.GetResponseAsync());
        }
    }

    public class SCloudHttpRequestTests
    {
        [Fact]
        public async Task WithoutASignedInAccountTheRequestFails()
        {
            // No account is signed in within the test process, so every attempt fails and the
            // request gives up with the same exhausted-retries message as CLHttpRequest.
            var e = await Assert.ThrowsAsync<Exception>(() => new SCloudHttpRequest("ambient/v1/contents").GetResponseAsync());
            Assert.Equal("retry count exceeded", e.Message);
        }
    }

    public class DownloaderTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder;
        /// Downloader.Instance is shared, so distinct targets keep the tests from colliding.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ambient-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The recursive delete also removes subfolders a download created; a test that never
            // wrote leaves no folder, hence the check.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public async Task FileIsDownloadedToTheTargetPath()
        {
            using var server = new AmbientServer((req, resp) => Task.FromResult("picture bytes"));
            // The sub folder does not exist yet, so the download must create the missing folders
            // of the target path.
            string target = Path.Combine(dir, "sub", "a.jpg");

            await Downloader.Instance.DownloadFileAsync(server.Uri + "/a.jpg", target);

            Assert.Equal("picture bytes", File.ReadAllText(target));
            // The in-progress file, named as the target plus _ing, must be gone once the download
            // finishes.
            Assert.False(File.Exists(target + "_ing"));
        }

        [Fact]
        public async Task ABodySentWithoutItsLengthIsDownloaded()
        {
            // SendChunked makes the server send no Content-Length, so the download must read until
            // the stream ends rather than to a known size.
            using var server = new AmbientServer((req, resp) => { resp.SendChunked = true; return Task.FromResult("chunked bytes"); });
            string target = Path.Combine(dir, "c.jpg");

            await Downloader.Instance.DownloadFileAsync(server.Uri + "/c.jpg", target);

            Assert.Equal("chunked bytes", File.ReadAllText(target));
        }

        [Fact]
        public async Task ExistingTargetIsNotFetchedAndASecondDownloadOfOneTargetIsRefused()
        {
            var release = new TaskCompletionSource<bool>();
            // The handler waits on release, so a download started against this server stays in
            // progress until the test completes it.
            using var server = new AmbientServer(async (req, resp) => { await release.Task; return "x"; });
            Directory.CreateDirectory(dir);
            string existing = Path.Combine(dir, "done.jpg");
            File.WriteAllText(existing, "old");
            // The target already exists, so the call returns without making any request and the
            // old content stays.
            await Downloader.Instance.DownloadFileAsync(server.Uri + "/done.jpg", existing);
            Assert.Empty(server.Requests);

            string target = Path.Combine(dir, "b.jpg");
            Task first = Downloader.Instance.DownloadFileAsync(server.Uri + "/b.jpg", target);
            // While the first download of b.jpg is still blocked, a second call for the same
            // target is rejected with an exception.
            await Assert.ThrowsAsync<AleadyWorkingException>(() => Downloader.Instance.DownloadFileAsync(server.Uri + "/b.jpg", target));
            // Releasing only after the refusal keeps the first download in flight for the whole
            // check; awaiting it then shows the refusal left it intact.
            release.SetResult(true);
            await first;
            Assert.Equal("x", File.ReadAllText(target));
        }
    }

    public class AmbientDeviceTests
    {
        [Fact]
        public void LuxLimitIsSetOnTheScreen()
        {
            // The screen call is expected to report 0 for a limit of 300.
            Assert.Equal(0, ScreenManager.SetLuxLimit(300));
        }

        [Fact]
        public void SmartCropShowsTheAnalysedAreaAsFractionsOfTheImage()
        {
            string png = Path.Combine(Path.GetTempPath(), "crop-" + Guid.NewGuid().ToString("N") + ".png");
            // Twenty-four bytes hold just enough of a PNG header for the width and height to be
            // read; no image data follows.
            byte[] head = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(head, 0);
            head[18] = 0x07; head[19] = 0x80; // 1920 wide
            head[22] = 0x04; head[23] = 0x38; // 1080 high
            File.WriteAllBytes(png, head);
            try
            {
                // Worked: a 960 by 540 view over a 1920 by 1080 image gives 960 / 1920 = 0.5 and
                // 540 / 1080 = 0.5, the fractions expected in PixelArea's Z and W.
                var iv = new ImageView { Size2D = new Size2D(960, 540) };
                iv.SmartCrop(png);
                Assert.Equal(0.5f, iv.PixelArea.Z);
                Assert.Equal(0.5f, iv.PixelArea.W);
            }
            finally
            {
                File.Delete(png);
            }
        }

        [Fact]
        public void HashesAreLowerCaseHex()
        {
            // The expected strings are the SHA-256 and MD5 digests of "abc" in lower-case hex; an
            // upper-case result would fail the exact comparison.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", CLCrypto.GetSHA256Hash("abc"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CLCrypto.GetMd5Hash("abc"));
        }
    }
}
