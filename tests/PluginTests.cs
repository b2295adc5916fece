/*
 * Tests two project classes that rely on the reactive and QR decoding libraries.
 * SelectRecordService must write the new current entity's id to storage when it changes. QRScanner
 * must publish the decoded code of the camera frame in Result and clear it once the code leaves.
 */
using System.IO;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Project code resting on the plug-in stand-ins' rules (UniRx, ZXing).</summary>
    public class PluginTests : EngineTest
    {
        [Fact]
        public void SelectRecordSavesTheNewCurrentEntityItIsSubscribedTo()
        {
            // Default is read before the entity is set, so the service is subscribed when the
            // change comes.
            var record = SelectRecordService.Default;
            EntityService.Default.SetCurrentEntity(new PlanetEntity { Id = "3f9a1c2000034d6e9b1a000000001003" });

            Assert.Equal("3f9a1c2000034d6e9b1a000000001003", StorageService.Default.Get<string>("SelectRecord"));
        }

        [Fact]
        public void QRScannerDecodesTheCodeInTheCameraFrameAndClearsWhenItLeaves()
        {
            const string code = "https://dordezo.example/bind?id=3f9a1c20";
            var scanner = new GameObject("QRScanner", typeof(RectTransform), typeof(RawImage), typeof(AspectRatioFitter)).AddComponent<QRScanner>();

            Engine.CameraImage(QRFrame(code));
            RunUntil(() => scanner.Result.Value == code);

            Engine.CameraImage(QRFrame(null));
            // A frame without a code clears Result to an empty string.
            RunUntil(() => scanner.Result.Value == "");
        }
    }
}
