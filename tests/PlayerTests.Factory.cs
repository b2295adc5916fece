/*
 * Drives the factory scene end to end: it searches for one serial, picks the listed entity and
 * confirms the dialog, then taps the tuning buttons and checks the moon's local pose. It then
 * saves, confirms, and polls the server through FactoryService.Search until the stored "up" option
 * shows the new scale. The start pose is the default ball-up marker option, against which both the
 * live moon and the saved pose are compared.
 */
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public partial class PlayerTests
    {
        /// <summary>The factory's tuning buttons move and scale the moon of the picked point, and the
        /// save (confirmed, the globe has a user) stores that pose on the server.</summary>
        [Fact]
        public void FactoryTuningButtonsMoveAndScaleTheMoonAndSaveStoresThePose()
        {
            FactoryScene.Build();
            // Loading the factory scene gets a 20-second limit instead of the default 10.
            RunUntil(() => Engine.FindVisible("IFSn") != null, 20);
            Assert.True(Engine.Type("IFSn", "DZ-M-1001"));
            Assert.True(Engine.Click("BtnSearch"));
            RunUntil(() => Engine.FindVisible("BtnEntity") != null && Engine.FindVisible("BtnEntity").GetComponentInChildren<Text>().text == "DZ-M-1001");
            Assert.True(Engine.Click("BtnEntity"));
            RunUntil(() => Engine.FindVisible("UIMessageDialog/BtnOk") != null);
            Assert.True(Engine.Click("UIMessageDialog/BtnOk"));
            RunUntil(() => Engine.FindVisible("Txa") != null);

            Assert.True(Engine.Click("Txa"));
            Assert.True(Engine.Click("Txa"));
            // The asserts below expect two Txa taps to add 2 to local x and one Sa tap to add
            // 0.001 to the scale.
            Assert.True(Engine.Click("Sa"));
            MarkerOption start = EntityDefaultOptions.DefaultBallUpMarkerOption;
            Transform moon = PlanetManager.Default.PlanetGameObject.transform;
            // The last arguments are decimal places, so small float error in the pose does not
            // fail the test.
            Assert.Equal(start.Translate.X + 2, moon.localPosition.x, 3);
            Assert.Equal(start.Scale.X + 0.001f, moon.localScale.x, 5);

            Assert.True(Engine.Click("BtnSave"));
            RunUntil(() => Engine.FindVisible("UIMessageDialog/BtnOk") != null);
            Assert.True(Engine.Click("UIMessageDialog/BtnOk"));
            MarkerOption saved = start;
            // Searching is retried up to 20 times until the stored scale differs from the start,
            // as the save may not have reached the server yet; if it never changes, the asserts
            // below fail.
            for (int i = 0; i < 20 && saved.Scale.X == start.Scale.X; i++)
            {
                Run(FactoryService.Default.Search("DZ-M-1001"));
                saved = FactoryService.Default.Entities[0].MarkerOptions.Options.Find(o => o.Name == "up");
            }
            Assert.Equal(start.Translate.X + 2, saved.Translate.X, 3);
            Assert.Equal(start.Scale.X + 0.001f, saved.Scale.X, 5);
        }
    }
}
