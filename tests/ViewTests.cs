/*
 * Tests that drive the engine through clicks and elapsed time to check that the transition mask
 * covers the screen before UI changes happen, then hides itself when the transition ends.
 */
using System.Collections.Generic;
using DordeZo;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Shipped views bound by the pages' own code, clicks and animation events.</summary>
    public class ViewTests : EngineTest
    {
        public ViewTests()
        {
            // xUnit builds a new test class instance for each Fact, so each test gets its own App
            // object with an Entry component.
            new GameObject("App").AddComponent<Entry>();
        }

        [Fact]
        public void BottomBarSettingsButtonOpensTheSettingsBehindTheMask()
        {
            TTUIPage.ShowPage<UIBottomBar>();

            Assert.True(Engine.Click("UIBottomBar/BtnSettings"));
            Assert.NotNull(Engine.FindVisible("UITransitionMask"));
            // Directly after the click only the mask is visible; the settings page appears once
            // the mask covers the screen.
            Assert.Null(Engine.FindVisible("UISettings2"));
            RunUntil(() => Engine.FindVisible("UISettings2") != null);
            RunUntil(() => Engine.FindVisible("UITransitionMask") == null);
        }

        [Fact]
        public void TransitionRunsActionsWhenTheScreenIsCoveredAndClosesAtTheEnd()
        {
            var covered = new List<float>();
            float start = Time.time;
            UITransitionMask.Transition(() => covered.Add(Time.time - start));
            Engine.RunFor(0.2);
            // After 0.2 seconds the screen is not yet covered, so no action has run.
            Assert.Empty(covered);
            RunUntil(() => covered.Count == 1);
            Assert.InRange(covered[0], 0.24f, 0.3f);

            // Asked while the mask plays: it runs at the next covered moment of a second play.
            UITransitionMask.Transition(() => covered.Add(Time.time - start));
            RunUntil(() => covered.Count == 2);
            // The second covered moment is expected roughly half a second after the first.
            Assert.InRange(covered[1], 0.74f, 0.8f);
            RunUntil(() => Engine.FindVisible("UITransitionMask") == null);
        }
    }
}
