using UnityEngine;
using UnityEngine.StandIn;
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
            Bind(globe);
            StartApp();
            RunUntil(() => Row(globe) != null && AssetsLoadManager2.Default.IsComplete(globe), 20);
            Assert.True(Engine.Click(Row(globe).planetCell.gameObject));
            RunUntil(() => Engine.FindVisible("UIScanModelMask2") != null && Engine.FindVisible("BtnHelp") != null, 20);

            Engine.Track("up");
            RunUntil(() => Engine.FindVisible("UIShowModelMask") != null && Engine.FindVisible("OnOffSwitch") != null);
            Assert.Null(Engine.FindVisible("UIScanModelMask2"));
            Assert.NotNull(Engine.FindVisible("TouchDropList"));
            galaxy_env_paraset galaxy = PlanetManager.Default.galaxyenvGameObject.GetComponent<galaxy_env_paraset>();
            Assert.Equal((int)ARManager.TrackState.InLoss, galaxy.galaxy_env_animator_trackState);
            Assert.True(Engine.Click("OnOffSwitch"));
            RunUntil(() => galaxy.galaxy_env_animator_trackState == (int)ARManager.TrackState.InView);

            Engine.Lose();
            RunUntil(() => Engine.FindVisible("UIScanModelMask2") != null && Engine.FindVisible("UIShowModelMask") == null);
            Assert.True(Engine.Click("BtnBack"));
            RunUntil(() => Engine.FindVisible("UISelectTarget3") != null && Row(globe) != null);
        }
    }
}
