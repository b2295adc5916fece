using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The earth notebook (issue 12): after the intro a tap shows the landmarks facing the
    /// camera; one opens the location mask and its terrain map.</summary>
    public partial class PlayerTests
    {
        [Fact]
        public void EarthNotebookTapShowsTheFacingLandmarksAndOneOpensItsMaskAndTerrainMap()
        {
            OpenScan("3f9a1c2009014d6e9b1a0000000c0901");
            Engine.Track("notebookearth_card");
            RunUntil(() => Object.FindObjectOfType<EarthNotebook_scene_animControl>().Earth_basic_rotateRun, 20);
            Assert.True(Engine.Click("Earth_basic"));
            Landmark[] all = new Landmark[0];
            RunUntil(() => (all = EarthNotebookManager.Default.GetComponentsInChildren<Landmark>(true)).Any(l => l.gameObject.activeSelf));
            // Only the earth locations with a Meta attachment (not Everest) get a landmark.
            Assert.Equal(new[] { "Beijing", "Paris" }, all.Select(l => l._TxtName.text).OrderBy(n => n));
            // The globe turns on: a landmark that turns away from the camera fades out, the others stay.
            RunUntil(() => all.Any(l => !l.gameObject.activeSelf));
            Vector3 forward = Camera.main.transform.forward, center = EarthNotebookManager.Default.transform.position;
            Assert.All(all, l => Assert.Equal(Vector3.Dot(forward, l.transform.position - center) < 0, l.gameObject.activeSelf));
            Landmark[] shown = all.Where(l => l.gameObject.activeSelf).ToArray();
            Assert.NotEmpty(shown);

            string name = shown[0]._TxtName.text;
            Assert.True(Engine.Click(shown[0].gameObject));
            RunUntil(() => Engine.FindVisible("UILocationViewMask/BtnClose") != null && Engine.FindVisible("EarthTerrain/Loading/ProgressText") != null
                && Engine.FindVisible("ProgressText").GetComponent<Text>().text == "100%" && !all.Any(l => l.gameObject.activeInHierarchy));
            Assert.Equal(name, Engine.FindVisible("TextBox/TxtTitle").GetComponent<Text>().text);
            Assert.Equal(name == "Paris" ? "The city of light." : "Home of the Forbidden City.", Engine.FindVisible("TxtContent").GetComponent<Text>().text);

            Assert.True(Engine.Click("BtnBack"));
            RunUntil(() => Engine.FindVisible("UISelectTarget3") != null && Engine.FindVisible("EarthTerrain") == null && Engine.FindVisible("UILocationViewMask") == null);
        }
    }
}
