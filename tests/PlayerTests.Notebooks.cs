/*
 * Tests the footprint card and the lunar notebook card, each reached through OpenScan and then
 * found with Engine.Track. Each test then clicks through the page and reads animator parameters,
 * video state and pointer objects from the scene's managers. The footprint test checks that
 * Engine.Lose undoes what tracking showed. The notebook test checks that BtnClose undoes what a
 * pointer opened, and that BtnBack removes the pointers.
 */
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
        [Fact]
        public void FootprintShowsTheAstronautAndItsInfoOnTrackThePackTogglesTheInfoAndLoseHidesThem()
        {
            // OpenScan binds the id, starts the app and taps its row, so the scan view is already
            // active when the card is tracked.
            OpenScan("3f9a1c2009034d6e9b1a0000000c0903");
            Engine.Track("footprint_card");
            // The wait also needs the left title to hold the table's text 151, so the checks below
            // see the info panel filled and not only created.
            RunUntil(() => Engine.FindVisible("ToggleButtonImage") != null && Engine.FindVisible("TxtTitleLeft") != null
                && Engine.FindVisible("TxtTitleLeft").GetComponent<Text>().text == TextService.TxtById(151));
            FootprintManager footprint = FootprintManager.Default;
            // While the astronaut is shown, its animator's fade parameter is 1; the end of the
            // test checks that Lose sets it back to 0.
            Assert.Equal(1, footprint.astroMan.GetComponent<Animator>().GetInteger("AstronMan_fade_control"));
            // The url joins the resource host, the language segment and the file name; the tests
            // leave the language at English, hence "en".
            Assert.Equal(Settings.Default.ResourceApi + "/en/video/apollo_11_intro_240p.mp4", footprint.infoUI.video.url);
            Assert.True(footprint.infoUI.video.isPlaying);

            // Each tap on the toggle flips IsStand, so two taps bring it back to where it started.
            Assert.False(footprint.infoUI.IsStand());
            Assert.True(Engine.Click("ToggleButtonImage"));
            Assert.True(footprint.infoUI.IsStand());
            Assert.True(Engine.Click("ToggleButtonImage"));
            Assert.False(footprint.infoUI.IsStand());

            // Lose must hide both the title and the toggle before the fade parameter is read
            // again.
            Engine.Lose();
            RunUntil(() => Engine.FindVisible("TxtTitleLeft") == null && Engine.FindVisible("ToggleButtonImage") == null);
            Assert.Equal(0, footprint.astroMan.GetComponent<Animator>().GetInteger("AstronMan_fade_control"));
        }

        [Fact]
        public void LunarNotebookShowsTheNotebookLocationsAfterTheIntroAndAPointerOpensItsMaskAndTerrain()
        {
            OpenScan("3f9a1c2009024d6e9b1a0000000c0902");
            Engine.Track("notebooklunar_card");
            // Tapping moon_basic brings up the pointers only after the intro's rotation flag is
            // set, so the test waits for that flag first.
            RunUntil(() => LunarNotebookManager.Default.GetComponentInChildren<notebook_scene_animControl>().moon_basic_rotateRun);
            Assert.True(Engine.Click("moon_basic"));
            RunUntil(() => Engine.FindVisible("LocationPointer(Clone)") != null);
            // Only one pointer appears here, and its label reads Kepler.
            Assert.Equal("Kepler", Engine.FindVisible("LocationPointer(Clone)").GetComponentInChildren<Text>().text);

            Assert.True(Engine.Click("LocationPointer(Clone)"));
            RunUntil(() => Engine.FindVisible("UILocationViewMask/BtnClose") != null);
            Assert.Equal("Named after Johannes Kepler.", Engine.FindVisible("TxtContent").GetComponent<Text>().text);
            // The scene control's terrain field tells which terrain the opened pointer shows; its
            // judge parameter is 1 while the mask is open and 0 after BtnClose.
            GameObject terrain = LunarNotebookManager.Default.GetComponentInChildren<notebook_scene_animControl>().notebook_scene_CurrentTerriain;
            Assert.Equal("notebook_terrain_kepler", terrain.name);
            Assert.True(terrain.activeInHierarchy);
            Assert.Equal(1, terrain.GetComponent<Animator>().GetInteger("notebook_scene_terriain_notebook_judge"));

            Assert.True(Engine.Click("BtnClose"));
            RunUntil(() => Engine.FindVisible("UILocationViewMask") == null && Engine.FindVisible("LocationPointer(Clone)") != null);
            Assert.Equal(0, terrain.GetComponent<Animator>().GetInteger("notebook_scene_terriain_notebook_judge"));

            // Back takes the pointers away whole, so the next visit does not pile new ones on them.
            Transform pointers = Engine.FindVisible("LocationPointer(Clone)").transform.parent;
            Assert.True(Engine.Click("BtnBack"));
            // childCount also counts inactive children, so the wait ends only once the pointers
            // are removed from their parent, not just hidden.
            RunUntil(() => pointers.childCount == 0);
        }
    }
}
