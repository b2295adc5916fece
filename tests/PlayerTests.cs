/*
 * Holds the shared part of PlayerTests and tests of start-up, QR binding, unbinding, settings, the
 * shop link and the factory tool. The constructor and Dispose both call NewProcess, which uses
 * reflection through Get and Set to clear the static singletons and service states. Bind calls the
 * services directly, then resets the engine and statics, so the later app start loads as on a new
 * install. StartApp builds AppScene and waits for the home list, and OpenScan chains Bind,
 * StartApp and a row tap. Row, ServerList, Printed and Chinese read state back for assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DordeZo;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the Player (issue 7), through the Player's own scenes (AppScene, FactoryScene) and
    /// the host's input, as its typed commands drive them, against the in-process server stand-in.
    /// </summary>
    [Collection("Server")]
    public partial class PlayerTests : EngineTest
    {
        /// <summary>
        /// Card is bound before the start test runs. Globe is the single-device globe that the QR
        /// page must refuse.
        /// </summary>
        const string Card = "3f9a1c2003024d6e9b1a0000000c0302", Globe = "3f9a1c2000014d6e9b1a000000001001";

        public PlayerTests()
        {
            // A new install: the fresh persistent folder (EngineTest) and a device id not read yet.
            Set(typeof(DeviceIDManager), "deviceID", null);
            // NewProcess also runs in Dispose, so statics are cleared both before and after each
            // test.
            NewProcess();
        }

        [Fact]
        public void StartWaitsForOptionsTablesTokenAndFontsThenListsThisDevicesEntries()
        {
            // Binding comes before AppScene.Build so that the home list has an entry to show.
            Bind(Card);
            AppScene.Build();
            // One step only: the loading page is up while the token and fonts are not yet ready,
            // which shows the home page waits for them.
            Engine.Step();
            Assert.NotNull(Engine.FindVisible("UILoading"));
            Assert.False(OpenIdService.Default.CheckAppToken());
            Assert.False(FontService.Default.LoadFinish);
            RunUntil(() => Engine.FindVisible("UISelectTarget3") != null, 20);
            Assert.Equal(ServiceState.Succeed, OptionsService.Default.LoadState);
            // A counter of 0 means no table loads are pending.
            Assert.Equal(0, TableService.WaitLoadTableCounter);
            Assert.True(OpenIdService.Default.CheckAppToken());
            Assert.True(FontService.Default.LoadFinish);
            RunUntil(() => Row(Card) != null);
            // The row's title is the name that the server lists for the card.
            Assert.Equal("Mars Mini", Row(Card).planetCell.title.text);
        }

        [Fact]
        public void QRPageBindsTheCodeShownRefusesAGlobePastItsLimitAndIgnoresABlankFrame()
        {
            const string earth = "3f9a1c2003034d6e9b1a0000000c0303";
            StartApp();
            Assert.True(Engine.Click("NewCell"));
            RunUntil(() => Engine.FindVisible("QRScanner") != null);

            // With no code in the frame, the scanner stays open for two seconds and no dialog
            // appears.
            Engine.CameraImage(QRFrame(null));
            Engine.RunFor(2);
            Assert.NotNull(Engine.FindVisible("QRScanner"));
            Assert.Null(Engine.FindVisible("UIMessageDialog"));

            Engine.CameraImage(QRFrame("https://dordezo.example/bind?id=" + Globe));
            RunUntil(() => Engine.FindVisible("UIMessageDialog") != null);
            // The globe past its limit is refused with the table's message 65; Ok closes the
            // dialog and the scanner reads the next frame.
            Assert.Equal(TextService.TxtById(65), Engine.FindVisible("UIMessageDialog/TxtMsg").GetComponent<Text>().text);
            Assert.True(Engine.Click("UIMessageDialog/BtnOk"));

            Engine.CameraImage(QRFrame("https://dordezo.example/bind?id=" + earth));
            RunUntil(() => Row(earth) != null, 20);
            // Only the earth id is listed on the server, so the refused globe was not bound.
            Assert.Equal(new[] { earth }, ServerList());
        }

        [Fact]
        public void UnbindFromTheHomePageRemovesTheEntryFromTheListAndTheServer()
        {
            const string card = "3f9a1c2008014d6e9b1a0000000c0801";
            Bind(card);
            StartApp();
            RunUntil(() => Row(card) != null);
            // A left swipe reveals the row's SwipeCellItem, and the half second lets the swipe
            // settle before that item is tapped.
            Assert.True(Engine.Swipe(Engine.PathOf(Row(card).gameObject), Vector2.left));
            Engine.RunFor(0.5);
            Assert.True(Engine.Click(Row(card).GetComponentInChildren<Quantum.SwipeCellItem>().gameObject));
            RunUntil(() => Engine.FindVisible("UIMessageDialog/BtnOk") != null);
            Assert.True(Engine.Click("UIMessageDialog/BtnOk"));
            // Waiting for the progress view to go too means the unbind call has ended before the
            // server list is read.
            RunUntil(() => Row(card) == null && Engine.FindVisible("UIProgress") == null);
            Assert.Empty(ServerList());
        }

        [Fact]
        public void SettingsSwitchLanguageAndMusicAndBothOutliveARestart()
        {
            StartApp();
            Assert.True(Engine.Click("BtnSettings"));
            RunUntil(() => Engine.FindVisible("SwitchLanguage/Button") != null);
            Text title = Engine.FindVisible("UISettings2/TxtTitle").GetComponent<Text>();
            Assert.Equal("Settings", title.text);
            Assert.True(Engine.Click("SwitchLanguage/Button"));
            Assert.True(Engine.Click("SwitchMusic/Button"));
            RunUntil(() => title.text == Chinese(302));
            Assert.False(SoundManager.Defaut.MainAudioSource.gameObject.activeSelf);
            // The save must succeed before the reset, or the restart would read the options as
            // they were before.
            RunUntil(() => OptionsService.Default.SaveState == ServiceState.Succeed);

            // Reset drops the scene and NewProcess clears the statics, so the language and music
            // can only come back from persistent storage.
            Engine.Reset();
            NewProcess();
            StartApp();
            Assert.Equal("zh-Hans", OptionsService.Default.Language);
            Assert.False(OptionsService.Default.MusicOpt);
            Assert.False(SoundManager.Defaut.MainAudioSource.gameObject.activeSelf);
            Assert.Equal(Chinese(306), Engine.FindVisible("UISelectTarget3/TxtTitle").GetComponent<Text>().text);
        }

        [Fact]
        public void ShopOnTheBottomBarOpensTheShopUrl()
        {
            StartApp();
            // The url carries the English language code, the language these tests run in.
            Assert.Contains("[Application.OpenURL] http://shop.example/getit?lang=en", Printed(() => Assert.True(Engine.Click("BtnShop"))));
        }

        [Fact]
        public void FactorySearchesBySerialLoadsTheMarkerFromTheAttachmentAndSavesItsOptions()
        {
            const string id = "3f9a1c2000034d6e9b1a000000001003";
            FactoryScene.Build();
            RunUntil(() => Engine.FindVisible("IFSn") != null, 20);
            // Building the factory scene has already fetched a factory token.
            Assert.NotNull(FactoryOpenIdService.Default.FactoryTokens.Value);

            Assert.True(Engine.Type("IFSn", "DZ-X-0000"));
            Assert.True(Engine.Click("BtnSearch"));
            RunUntil(() => Engine.FindVisible("UIMessageDialog") != null);
            Assert.Equal("没有找到相关的球", Engine.FindVisible("UIMessageDialog/TxtTitle").GetComponent<Text>().text);
            // The unknown serial's dialog closes by itself; the wait does not tap it.
            RunUntil(() => Engine.FindVisible("UIMessageDialog") == null);

            Assert.True(Engine.Type("IFSn", "DZ-M-1003"));
            Assert.True(Engine.Click("BtnSearch"));
            // The row shows its serial number and wires its button in Start, the frame after it is made.
            RunUntil(() => Engine.FindVisible("BtnEntity") != null && Engine.FindVisible("BtnEntity").GetComponentInChildren<Text>().text == "DZ-M-1003");
            // The entity's options are null before it is opened.
            Assert.Null(FactoryService.Default.Entities.Single().Options);
            Assert.True(Engine.Click("BtnEntity"));
            RunUntil(() => Engine.FindVisible("DdMarkerNames") != null);
            // Opening the entity writes its marker file into that entity's marker folder.
            Assert.True(File.Exists(Path.Combine(EntityService.Default.MarkerFolderPath(id), "moon_OT.xml")));
            Dropdown names = Engine.FindVisible("DdMarkerNames").GetComponent<Dropdown>();
            Assert.Equal(new[] { "up", "down" }, names.options.Select(o => o.text));

            Assert.True(Engine.Type("DdMarkerNames", "down"));
            // Choosing down in the dropdown leaves exactly one trackable enabled, the one named
            // down.
            Assert.Equal("down", Vuforia.TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Single(b => b.enabled).TrackableName);
            Assert.True(Engine.Click("BtnSave"));
            RunUntil(() => Engine.FindVisible("UIMessageDialog") != null);
            Assert.Equal("保存成功！", Engine.FindVisible("UIMessageDialog/TxtTitle").GetComponent<Text>().text);
            Run(FactoryService.Default.Search("DZ-M-1003"));
            DordeZo.Model.PlanetEntity saved = FactoryService.Default.Entities.Single();
            // The fallback makes a null Options fail NotEmpty instead of throwing.
            Assert.NotEmpty(saved.Options ?? "");
            // The saved options list both marker names, in the same order as the dropdown.
            Assert.Equal(new[] { "up", "down" }, saved.MarkerOptions.Options.Select(o => o.Name));
        }

        public override void Dispose()
        {
            base.Dispose();
            // The base disposal runs first; NewProcess then clears the statics so that no state
            // reaches the next test.
            NewProcess();
        }

        /// <summary>The app's statics as a new process has them: options, fonts and tokens not loaded,
        /// this device's list not fetched, no toolbar items or virtual entries made (the project keeps
        /// them in static singletons, and the toolbar items' objects are gone after Engine.Reset).</summary>
        static void NewProcess()
        {
            Set(typeof(ToolbarItemFactory), "_instance", null);
            Set(typeof(ScanViewController), "_instance", null);
            Set(typeof(ProductListHelper), "lastLoader", null);
            Set(typeof(ProductListHelper), "lastSceneObjs", null);
            Set(typeof(AssetLoaderCache), "_instance", null);
            // The static list is cleared in place rather than replaced.
            ProductListHelper.VirtualEntityList.Clear();
            Set(typeof(OptionsService), "_instance", null);
            Set(typeof(FontService), "_instance", null);
            // The OpenIdService and PlanetService instances are kept; only their state fields and
            // token value are reset.
            Set(OpenIdService.Default, "TokenState", ServiceState.None);
            OpenIdService.Default.AppTokens.Value = null;
            Set(PlanetService.Default, "PlanetListState", ServiceState.None);
            Set(FactoryOpenIdService.Default, "mCreatingTokenStarted", false);
            // The factory tokens sit behind a private field, so Get fetches that holder and Set
            // clears its Value.
            Set(Get(FactoryOpenIdService.Default, "mFactoryTokens"), "Value", null);
        }

        static object Get(object target, string field)
        {
            // Reads a non-public instance field by name.
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static void Set(object target, string member, object value)
        {
            // When the target is a Type, the static member is set with a null receiver; otherwise
            // the member is set on the object. For example, Set(typeof(OptionsService),
            // "_instance", null) clears a static member, while Set(OpenIdService.Default,
            // "TokenState", …) sets a member on that instance.
            Type type = target as Type ?? target.GetType();
            object on = target is Type ? null : target;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            // A field is tried first, and a property of the same name is used only when no such
            // field exists.
            FieldInfo field = type.GetField(member, flags);
            if (field != null)
                field.SetValue(on, value);
            else
                type.GetProperty(member, flags).SetValue(on, value);
        }

        /// <summary>Binds the entity to this device through the project's service, before the app starts.</summary>
        void Bind(string id)
        {
            // The Setup object's Entry gives the services what they need before they are called
            // directly.
            new GameObject("Setup").AddComponent<Entry>();
            // A fresh token is forced first; Combine then binds the id, and the state must come
            // back Succeed.
            Run(OpenIdService.Default.GetAppTokenForce());
            Run(PlanetService.Default.Combine(id));
            Assert.Equal(ServiceState.Succeed, PlanetService.Default.CombineState);
            // Reset removes Setup, and NewProcess clears the token and list state; the binding
            // itself stays on the server.
            Engine.Reset();
            NewProcess();
        }

        /// <summary>Starts the app scene and waits for the home page's list.</summary>
        static void StartApp()
        {
            AppScene.Build();
            // The wait needs both the new-cell button and a successful list fetch, with the larger
            // limit.
            RunUntil(() => Engine.FindVisible("NewCell") != null && PlanetService.Default.PlanetListState == ServiceState.Succeed, 20);
        }

        /// <summary>The home page's row showing the entity, or null.</summary>
        static SelectTargetCell Row(string id)
        {
            // Only active planet cells whose data is SelectTargetData for that planet id count, so
            // a hidden cell holding the same data is skipped.
            return UnityEngine.Object.FindObjectsOfType<SelectTargetCell>().FirstOrDefault(c => c.planetCell.gameObject.activeInHierarchy
                && c.cellData is SelectTargetData d && d.planet != null && d.planet.Id == id);
        }

        /// <summary>Binds the entity, starts the app and taps its row once its assets are loaded.</summary>
        void OpenScan(string id)
        {
            Bind(id);
            StartApp();
            RunUntil(() => Row(id) != null && AssetsLoadManager2.Default.IsComplete(id), 20);
            Assert.True(Engine.Click(Row(id).planetCell.gameObject));
            // The tap is done only once the back button exists and the scan controller's view is
            // active.
            RunUntil(() => Engine.FindVisible("BtnBack") != null && ScanViewController.Default.View != null && ScanViewController.Default.View.isActive(), 20);
        }

        /// <summary>What the action prints on the console.</summary>
        static string Printed(System.Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // The console is restored even when the action throws, and the captured text is
                // returned only after that.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>The ids the server lists for this device.</summary>
        static string[] ServerList()
        {
            Run(PlanetService.Default.GetMyPlanets());
            // A null list is read as empty, so Assert.Empty passes once the last entry is unbound.
            return (PlanetService.Default.MyPlanets ?? new System.Collections.Generic.List<DordeZo.Model.PlanetEntity>()).Select(p => p.Id).ToArray();
        }

        /// <summary>The Chinese table's text for the id.</summary>
        static string Chinese(int id)
        {
            var table = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(Engine.StreamingAssetsPath, "tables", "chinese.json")));
            // The id and text arrays run in parallel, so the index of the id picks its text; with
            // ids [301, 302], Chinese(302) returns text[1].
            return (string)table["text"][table["id"].Values<int>().ToList().IndexOf(id)];
        }
    }
}
