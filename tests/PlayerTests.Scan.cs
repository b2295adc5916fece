/*
 * Tests the scan pages of a globe, the Cassini poster and a card that needs aligning. Each test
 * reaches its scan from the home page and calls Engine.Track with a target name to simulate the
 * camera finding the marker. It then checks which masks, toolbar items and manager states follow,
 * and Engine.Lose returns to the scan mask. The alignment test also reads the saved marker option
 * back through PlanetService and checks that a later track applies it.
 */
using System;
using System.IO;
using System.Linq;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The scan pages (issue 10): a row of the home page opens its scan, a tracked target
    /// shows the planet view with its toolbar, a lost one the scan mask again.</summary>
    public partial class PlayerTests
    {
        [Fact]
        public void GlobeScanShowsThePlanetViewOnTrackSwitchesTheStarsAndGoesBackOnLose()
        {
            const string globe = "3f9a1c2000024d6e9b1a000000001002";
            OpenScan(globe);
            // Before any tracking, the page shows the model scan mask and the help button.
            RunUntil(() => Engine.FindVisible("UIScanModelMask2") != null && Engine.FindVisible("BtnHelp") != null);

            Engine.Track("up");
            // On track, the show-model mask and its toolbar replace the scan mask; OnOffSwitch and
            // TouchDropList belong to that toolbar.
            RunUntil(() => Engine.FindVisible("UIShowModelMask") != null && Engine.FindVisible("OnOffSwitch") != null);
            Assert.Null(Engine.FindVisible("UIScanModelMask2"));
            Assert.NotNull(Engine.FindVisible("TouchDropList"));
            galaxy_env_paraset galaxy = PlanetManager.Default.galaxyenvGameObject.GetComponent<galaxy_env_paraset>();
            // The galaxy's track state is still InLoss after the target is tracked; only the tap
            // on OnOffSwitch moves it to InView.
            Assert.Equal((int)ARManager.TrackState.InLoss, galaxy.galaxy_env_animator_trackState);
            Assert.True(Engine.Click("OnOffSwitch"));
            RunUntil(() => galaxy.galaxy_env_animator_trackState == (int)ARManager.TrackState.InView);

            Engine.Lose();
            RunUntil(() => Engine.FindVisible("UIScanModelMask2") != null && Engine.FindVisible("UIShowModelMask") == null);
            Assert.True(Engine.Click("BtnBack"));
            // Back returns to the home page, whose list shows the globe's row again.
            RunUntil(() => Engine.FindVisible("UISelectTarget3") != null && Row(globe) != null);
        }

        [Fact]
        public void CassiniPosterScanShowsItsTitleOnTrackAndItsHelpPageGoesBackToTheScan()
        {
            StartApp();
            RunUntil(() => Row("imgCassini") != null && AssetsLoadManager2.Default.IsComplete("imgCassini"));
            Assert.True(Engine.Click(Row("imgCassini").planetCell.gameObject));
            RunUntil(() => Engine.FindVisible("BtnScan") != null);
            Assert.True(Engine.Click("BtnScan"));
            // The poster's scan page gets the larger limit that the other slow waits use.
            RunUntil(() => Engine.FindVisible("UIScanPaperMask2") != null, 20);

            Engine.Track("cassini");
            RunUntil(() => Engine.FindVisible("UIScanView2/PlanetInfo/TxtTitle") != null && Engine.FindVisible("BtnHelp") != null);
            Assert.Equal("Cassini", Engine.FindVisible("UIScanView2/PlanetInfo/TxtTitle").GetComponent<Text>().text);
            Assert.True(CassiniManager.Default.Cassini.activeInHierarchy);
            // The wait runs inside Printed along with the click, so output written in the frames
            // it runs is captured too.
            string printed = Printed(() =>
            {
                Assert.True(Engine.Click("BtnHelp"));
                RunUntil(() => Engine.FindVisible("UIWebView") != null);
            });
            // The help url carries the language, the origin, a device kind and the product key
            // imgCassini, which is the same key as the row.
            Assert.Contains("LoadURL " + Settings.Default.HelpApi + "?lang=en&from=app&device=other&product=imgCassini", printed);
            // Back from the help page returns to the scan view with its title, not to the home
            // page.
            Assert.True(Engine.Click("BtnBack"));
            RunUntil(() => Engine.FindVisible("UIScanView2/PlanetInfo/TxtTitle") != null && Engine.FindVisible("UIWebView") == null);
        }

        [Fact]
        public void AligningACardSavesItsPoseWhichTheNextTrackApplies()
        {
            const string card = "3f9a1c2008014d6e9b1a0000000c0801";
            OpenScan(card);
            RunUntil(() => Engine.FindVisible("UIScanCardMask2") != null);
            Engine.Track("moon08_card");
            RunUntil(() => Engine.FindVisible("UIAlignStep1/BtnNext") != null);
            Assert.True(Engine.Click("BtnNext"));
            RunUntil(() => Engine.FindVisible("UIAlignStep2/BtnGo") != null);
            // Up and Add change the pose: the y translation becomes 1 (to 3 places) and the x
            // scale 0.0505 (to 4 places).
            Assert.True(Engine.Click("BtnUp"));
            Assert.True(Engine.Click("BtnAdd"));
            // The vector packs translate X, translate Y and scale X only so they can be compared
            // in one go with the saved option below.
            Vector3 aligned = new Vector3(PlanetManager.Default.Tx, PlanetManager.Default.Ty, PlanetManager.Default.Sx);
            Assert.Equal(1, aligned.y, 3);
            Assert.Equal(0.0505f, aligned.z, 4);
            Assert.True(Engine.Click("BtnGo"));
            // The commit state must also be Succeed, so the server already holds the option when
            // it is read back.
            RunUntil(() => Engine.FindVisible("UIMessageDialog") != null && EntityService.Default.CommitOptionState == ServiceState.Succeed);
            Assert.Equal(TextService.TxtById(62), Engine.FindVisible("UIMessageDialog/TxtTitle").GetComponent<Text>().text);
            Assert.NotNull(Engine.FindVisible("BtnAlign"));

            Run(PlanetService.Default.GetMyPlanets());
            // Single fails unless the entity exists once and holds exactly one marker option.
            MarkerOption saved = PlanetService.Default.MyPlanets.Single(p => p.Id == card).MarkerOptions.Options.Single();
            Assert.Equal(new Vector3(saved.Translate.X, saved.Translate.Y, saved.Scale.X), aligned);
            Engine.Lose();
            Engine.RunFor(0.5);
            // Ty is cleared by hand so the wait below can pass only if the next track applies the
            // saved pose again; otherwise Ty would already equal aligned.y.
            PlanetManager.Default.Ty = 0;
            Engine.Track("moon08_card");
            RunUntil(() => PlanetManager.Default.Ty == aligned.y);
        }
    }
}
