using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: the engine stand-in is static, so each test starts from Engine.Reset()
    /// with a fresh persistent folder and the shipped Assets beside the test binary.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Persistent;

        protected EngineTest()
        {
            Engine.Reset();
            Persistent = Path.Combine(Path.GetTempPath(), "dordezo-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Persistent);
            Engine.PersistentDataPath = Persistent;
            Engine.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
            Engine.StreamingAssetsPath = null;
            // The app's storage reads the persistent path once, as on a phone where it never changes.
            DordeZo.Services.StorageService.Default.RootFolder = Persistent + "/";
        }

        /// <summary>Test data folder copied beside the test binary.</summary>
        protected static string Data(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", path);
        }

        /// <summary>Runs frames until the condition holds, failing after the real-time limit.</summary>
        protected static void RunUntil(Func<bool> condition, double seconds = 10)
        {
            Assert.True(Engine.RunUntil(condition, seconds), "condition not reached in " + seconds + " s");
        }

        /// <summary>Runs a coroutine on the frame loop until it ends, failing after the real-time limit.</summary>
        protected static void Run(IEnumerator routine, double seconds = 10)
        {
            bool done = false;
            new GameObject("runner").AddComponent<Runner>().StartCoroutine(Then(routine, () => done = true));
            RunUntil(() => done, seconds);
        }

        static IEnumerator Then(IEnumerator routine, Action then)
        {
            yield return routine;
            then();
        }

        class Runner : MonoBehaviour { }

        /// <summary>A 640x640 white camera frame (a PNG in the test's folder), with a 300 px QR code
        /// of the text at its centre, inside the block the scanner decodes; blank for null.</summary>
        protected string QRFrame(string text)
        {
            const int size = 640, qr = 300, at = (size - qr) / 2;
            var pixels = new byte[size * size * 4];
            Array.Fill(pixels, (byte)255);
            if (text != null)
            {
                var code = new ZXing.BarcodeWriterPixelData
                {
                    Format = ZXing.BarcodeFormat.QR_CODE,
                    Options = new ZXing.Common.EncodingOptions { Width = qr, Height = qr, Margin = 1 }
                }.Write(text);
                for (int y = 0; y < code.Height; y++)
                    Array.Copy(code.Pixels, y * code.Width * 4, pixels, ((at + y) * size + at) * 4, code.Width * 4);
            }
            string path = Path.Combine(Persistent, "frame-" + Guid.NewGuid().ToString("N") + ".png");
            using (var file = File.Create(path))
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, size, size, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
            return path;
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(Persistent, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }

    /// <summary>
    /// The server stand-in, started in-process once for the "Server" collection on the address that
    /// the shipped Settings.json gives, and stopped after its last test.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly Microsoft.AspNetCore.Builder.WebApplication m_App;

        public ServerFixture()
        {
            Engine.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
            m_App = DordeZo.Server.ServerHost.Start(DordeZo.Settings.Default.DordeZoHost);
        }

        public void Dispose()
        {
            m_App.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
