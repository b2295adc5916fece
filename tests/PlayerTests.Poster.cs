/*
 * Tests the poster page and the update dialog shown at start. The first test taps the Cassini
 * poster row and downloads the poster, then reads the saved file from the persistent Pictures
 * folder. The second sets Engine.Channel before the app starts and captures the console while Ok
 * is tapped. It then restores the channel in finally, so later tests start without it.
 */
using System.IO;
using DordeZo;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The poster page and the version check (issue 13), through the Player's scene.</summary>
    public partial class PlayerTests
    {
        [Fact]
        public void APosterRowOpensItsPageWhoseDownloadSavesTheMarkerImageToPictures()
        {
            StartApp();
            // The row is tapped only once its assets have finished loading under the same key.
            RunUntil(() => Row("imgCassini") != null && AssetsLoadManager2.Default.IsComplete("imgCassini"));
            Assert.True(Engine.Click(Row("imgCassini").planetCell.gameObject));
            RunUntil(() => Engine.FindVisible("UIImagePrinter/BtnDownload") != null);
            Assert.Equal("Print the Cassini poster", Engine.FindVisible("UIImagePrinter/TxtTitle").GetComponent<Text>().text);
            Assert.True(Engine.Click("BtnDownload"));
            RunUntil(() => Engine.FindVisible("UIMessageDialog") != null);
            // The dialog title after a download is the text table's entry 16.
            Assert.Equal(TextService.TxtById(16), Engine.FindVisible("UIMessageDialog/TxtTitle").GetComponent<Text>().text);
            byte[] saved = File.ReadAllBytes(Path.Combine(Persistent, "Pictures", "cassini.jpg"));
            // FF D8 is the JPEG start-of-image marker, so the check proves that a JPEG was
            // written, not just any file with that name.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, saved[..2]);
        }

        [Fact]
        public void OnTheQuantumChannelTheUpdateDialogShowsAndItsOkOpensTheLastBuild()
        {
            // The channel is set before StartApp because the dialog is looked for while the app
            // starts.
            Engine.Channel = "Quantum";
            string printed;
            try
            {
                StartApp();
                RunUntil(() => Engine.FindVisible("UIMessageDialog/BtnOk") != null);
                Assert.Equal(TextService.TxtById(70), Engine.FindVisible("UIMessageDialog/TxtTitle").GetComponent<Text>().text);
                // Application.OpenURL writes a line to the console, so the opened url is read from
                // the captured output.
                printed = Printed(() => Assert.True(Engine.Click("UIMessageDialog/BtnOk")));
            }
            finally
            {
                // This runs even when an assertion fails, so the channel set on the shared Engine
                // does not leak into other tests.
                Engine.Channel = null;
            }
            // Contains checks only this prefix, so whatever follows the last slash is left open.
            Assert.Contains("[Application.OpenURL] " + Settings.Default.DordeZoHost + "/api/lastbuild/0-0/", printed);
        }
    }
}
