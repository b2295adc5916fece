using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The moon's locations on the planet view (issue 11): the server's pointers, the viewer
    /// and mask of a tapped one, and the type switched from the location options.</summary>
    public partial class PlayerTests
    {
        [Fact]
        public void MoonGlobeShowsTheLocationPointersOpensOneInTheViewerAndSwitchesTheType()
        {
            const string globe = "3f9a1c2000024d6e9b1a000000001002";
            OpenScan(globe);
            RunUntil(() => Engine.FindVisible("BtnHelp") != null);
            Engine.Track("up");
            RunUntil(() => Pointers().Contains("Tycho") && Pointers().Length == 3);

            Assert.True(Engine.Click(Object.FindObjectsOfType<LocationPointer>().First(p => p.Location.Name == "Tycho").gameObject));
            RunUntil(() => Engine.FindVisible("UILocationViewMask/BtnClose") != null && Engine.FindVisible("ARUIImagePanel(Clone)") != null);
            Assert.Equal("Tycho", Engine.FindVisible("TextBox/TxtTitle").GetComponent<Text>().text);
            Assert.Equal("Tycho is about 108 million years old.", Engine.FindVisible("TxtContent").GetComponent<Text>().text);
            Assert.Equal(new[] { "Tycho" }, Pointers());
            RunUntil(() => Engine.FindVisible("ARUIImagePanel(Clone)").GetComponent<RawImage>().texture != null);
            Assert.True(Engine.Click(Object.FindObjectsOfType<DetailUIItem>()[1].gameObject));
            RunUntil(() => Engine.FindVisible("VideoCtrl/TogglePlay") != null && !LocationManager.Default.viewer.IsMotionCreateOn());
            Assert.EndsWith("/video/tycho_flyover.mp4", Object.FindObjectOfType<UnityEngine.Video.VideoPlayer>().url);

            Assert.True(Engine.Click("BtnClose"));
            RunUntil(() => Engine.FindVisible("UILocationViewMask") == null && Pointers().Length == 3);
            // Each tap on the list takes the next type: spacecraft, animation, model.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Engine.Click("TouchDropList"));
                Engine.RunFor(0.5);
            }
            Assert.Equal(LocationManager.LocationType.Model, LocationManager.Default.CurrentShowType);
            RunUntil(() => Pointers().SequenceEqual(new[] { "Kepler" }));
            // Back on the home page and in again: the same view lists its pointers again.
            Assert.True(Engine.Click("BtnBack"));
            RunUntil(() => Engine.FindVisible("UISelectTarget3") != null && Row(globe) != null);
            Engine.RunFor(1);
            Assert.True(Engine.Click(Row(globe).planetCell.gameObject));
            RunUntil(() => Engine.FindVisible("BtnHelp") != null, 20);
            Engine.Track("up");
            RunUntil(() => Pointers().SequenceEqual(new[] { "Kepler" }));
        }

        /// <summary>The names on the location pointers placed on the planet.</summary>
        static string[] Pointers()
        {
            return Object.FindObjectsOfType<LocationPointer>().Where(p => p.gameObject.activeInHierarchy && p.transform.parent != null)
                .Select(p => p.Location.Name).ToArray();
        }
    }
}
