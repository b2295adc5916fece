/*
 * Drives the page system through the app's Entry component: showing a page hides the page before
 * it while the bottom bar stays, message dialogs lie over pages, and Back closes a page and brings
 * the earlier one back. Shown again, a page has to reuse its first view. The second test queues
 * two log lines, writes them, and waits for them in the log file named after the local day.
 */
using System;
using System.IO;
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The page system every screen rests on, and the log file.</summary>
    public class PageTests : EngineTest
    {
        [Fact]
        public void PagesHideOthersPopUpsStayOverThemAndBackReturnsToThePageBefore()
        {
            new GameObject("App").AddComponent<Entry>();
            TTUIPage.ShowPage<UISelectTarget3>();
            Assert.NotNull(Engine.FindVisible("UISelectTarget3"));
            Assert.NotNull(Engine.FindVisible("UIBottomBar"));

            bool closed = false;
            // The callback given here is what sets closed once Back closes this page further down.
            TTUIPage.ShowPage<UISettings>(() => closed = true);
            GameObject settings = Engine.FindVisible("UISettings");
            Assert.NotNull(settings);
            Assert.Null(Engine.FindVisible("UISelectTarget3"));
            Assert.NotNull(Engine.FindVisible("UIBottomBar"));

            // A message without buttons closes itself after two seconds, but not a dialog shown after it.
            MessageService2.Success("Saved", "", null, null, "", "");
            bool ok = false;
            MessageService2.Confirm("Unbind?", "", () => ok = true, null, "Yes", "No");
            // Three seconds runs past the two-second self-close of the Success message, so the
            // dialog still found afterwards must be the Confirm, whose BtnOk sets ok.
            Engine.RunFor(3);
            Assert.NotNull(Engine.FindVisible("UIMessageDialog"));
            Assert.NotNull(Engine.FindVisible("UISettings"));
            Assert.True(Engine.Click("UIMessageDialog/BtnOk"));
            Assert.True(ok);
            // The dialog can take frames to go away after the click, so the test waits for it
            // instead of checking at once.
            RunUntil(() => Engine.FindVisible("UIMessageDialog") == null);

            Assert.True(Engine.Click("BtnBack"));
            RunUntil(() => closed);
            Assert.Null(Engine.FindVisible("UISettings"));
            Assert.NotNull(Engine.FindVisible("UISelectTarget3"));

            // Shown again, a page keeps the view it loaded the first time.
            TTUIPage.ShowPage<UISettings>();
            // Assert.Same demands the very GameObject found the first time, not just some visible
            // object of that name.
            Assert.Same(settings, Engine.FindVisible("UISettings"));
        }

        [Fact]
        public void LoggerWritesTheQueuedLinesToTheDayFile()
        {
            LoggerService.Log("scan", "started");
            LoggerService.Error("bind failed");
            LoggerService.Default.WriteLog();

            string file = LoggerService.Default.logFilesPath();
            // The file is named from the local date in yyyy-MM-dd form; GetFullPath normalises the
            // returned path before it is compared.
            Assert.Equal(Path.Combine(Persistent, "log", DateTime.Now.ToString("yyyy-MM-dd") + ".log"), Path.GetFullPath(file));
            // The file need not be there right after WriteLog returns, hence the wait; the error
            // line carries no tag, only the "Error:" prefix.
            RunUntil(() => File.Exists(file) && File.ReadAllText(file).Contains("Log:scan started\nError:bind failed\n"));
        }
    }
}
