using System.IO;
using DordeZo.Model;
using DordeZo.Services;
using StbImageWriteSharp;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZXing;

namespace Tests
{
    /// <summary>Project code resting on the plug-in stand-ins' rules (UniRx, ZXing).</summary>
    public class PluginTests : EngineTest
    {
        [Fact]
        public void SelectRecordSavesTheNewCurrentEntityItIsSubscribedTo()
        {
            var record = SelectRecordService.Default;
            EntityService.Default.SetCurrentEntity(new PlanetEntity { Id = "3f9a1c2000034d6e9b1a000000001003" });

            Assert.Equal("3f9a1c2000034d6e9b1a000000001003", StorageService.Default.Get<string>("SelectRecord"));
        }

        [Fact]
        public void QRScannerDecodesTheCodeInTheCameraFrameAndClearsWhenItLeaves()
        {
            const string code = "https://dordezo.example/bind?id=3f9a1c20";
            var scanner = new GameObject("QRScanner", typeof(RectTransform), typeof(RawImage), typeof(AspectRatioFitter)).AddComponent<QRScanner>();

            Engine.CameraImage(Frame(code));
            RunUntil(() => scanner.Result.Value == code);

            Engine.CameraImage(Frame(null));
            RunUntil(() => scanner.Result.Value == "");
        }

        /// <summary>A 480x480 white camera frame, with a 300 px QR code of the text at its centre.</summary>
        string Frame(string text)
        {
            const int size = 480, qr = 300, at = (size - qr) / 2;
            var pixels = new byte[size * size * 4];
            System.Array.Fill(pixels, (byte)255);
            if (text != null)
            {
                var code = new BarcodeWriterPixelData
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new ZXing.Common.EncodingOptions { Width = qr, Height = qr, Margin = 1 }
                }.Write(text);
                for (int y = 0; y < code.Height; y++)
                    System.Array.Copy(code.Pixels, y * code.Width * 4, pixels, ((at + y) * size + at) * 4, code.Width * 4);
            }
            string path = Path.Combine(Persistent, (text == null ? "blank" : "qr") + ".png");
            using (var file = File.Create(path))
                new ImageWriter().WritePng(pixels, size, size, ColorComponents.RedGreenBlueAlpha, file);
            return path;
        }
    }
}
