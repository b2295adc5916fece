using DordeZo;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The earth notebook, the lunar notebook and the footprint (issue 12): bound by a QR
    /// code, their rows open their own scan pages and scene bundles.</summary>
    public partial class PlayerTests
    {
        /// <summary>Binds the entity, starts the app and taps its row once its assets are loaded.</summary>
        void OpenScan(string id)
        {
            Bind(id);
            StartApp();
            RunUntil(() => Row(id) != null && AssetsLoadManager2.Default.IsComplete(id), 20);
            Assert.True(Engine.Click(Row(id).planetCell.gameObject));
            RunUntil(() => Engine.FindVisible("BtnBack") != null && ScanViewController.Default.View != null && ScanViewController.Default.View.isActive(), 20);
        }

        [Fact]
        public void FootprintShowsTheAstronautAndItsInfoOnTrackThePackTogglesTheInfoAndLoseHidesThem()
        {
            OpenScan("3f9a1c2009034d6e9b1a0000000c0903");
            Engine.Track("footprint_card");
            RunUntil(() => Engine.FindVisible("ToggleButtonImage") != null && Engine.FindVisible("TxtTitleLeft") != null
                && Engine.FindVisible("TxtTitleLeft").GetComponent<Text>().text == TextService.TxtById(151));
            FootprintManager footprint = FootprintManager.Default;
            Assert.Equal(1, footprint.astroMan.GetComponent<Animator>().GetInteger("AstronMan_fade_control"));
            Assert.Equal(Settings.Default.ResourceApi + "/en/video/apollo_11_intro_240p.mp4", footprint.infoUI.video.url);
            Assert.True(footprint.infoUI.video.isPlaying);

            Assert.False(footprint.infoUI.IsStand());
            Assert.True(Engine.Click("ToggleButtonImage"));
            Assert.True(footprint.infoUI.IsStand());
            Assert.True(Engine.Click("ToggleButtonImage"));
            Assert.False(footprint.infoUI.IsStand());

            Engine.Lose();
            RunUntil(() => Engine.FindVisible("TxtTitleLeft") == null && Engine.FindVisible("ToggleButtonImage") == null);
            Assert.Equal(0, footprint.astroMan.GetComponent<Animator>().GetInteger("AstronMan_fade_control"));
        }
    }
}
