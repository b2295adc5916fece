/*
 * Tests the services against the server directly, with no scene built. It covers the app token and
 * planet binding, the factory search and option save, and location download with a later cache
 * update. Each step runs a service coroutine through Run and then checks the service's state or
 * data. The constructor's Entry provides the services and dispatcher, and the Server collection
 * keeps this class from running alongside PlayerTests.
 */
using System;
using System.IO;
using System.Linq;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The services against the server stand-in, as the app and the factory tool call them.</summary>
    [Collection("Server")]
    public class ServerTests : EngineTest
    {
        public ServerTests()
        {
            // Entry registers the services and adds the dispatcher, as in the app scene.
            new GameObject("App").AddComponent<Entry>();
        }

        [Fact]
        public void AppTokenThenBindListRenameAndUnbindWithTheLimitRefused()
        {
            const string globe = "3f9a1c2000034d6e9b1a000000001003";
            var planets = PlanetService.Default;
            // Forcing a token makes CheckAppToken true and leaves it unexpired.
            Run(OpenIdService.Default.GetAppTokenForce());
            Assert.True(OpenIdService.Default.CheckAppToken());
            Assert.False(OpenIdService.Default.IsExpired());

            Run(planets.Combine(globe));
            Assert.Equal(ServiceState.Succeed, planets.CombineState);
            // The forced fetch makes MyPlanets include the new binding before it is renamed.
            Run(planets.GetMyPlanetsForce());
            Run(planets.Rename(planets.MyPlanets.Single(p => p.Id == globe), "Tycho's globe"));
            Assert.Equal(ServiceState.Succeed, planets.RenameState);
            // The name is read back through a new list fetch, not from the object that was
            // renamed.
            Run(planets.GetMyPlanets());
            Assert.Equal("Tycho's globe", planets.MyPlanets.Single(p => p.Id == globe).Name);

            // The single-device globe is already bound to another device.
            Run(planets.Combine("3f9a1c2000014d6e9b1a000000001001"));
            Assert.Equal(ServiceState.Limit, planets.CombineState);

            Run(planets.UnCombine(globe));
            Assert.Equal(ServiceState.Succeed, planets.UnCombineState);
            Run(planets.GetMyPlanets());
            Assert.DoesNotContain(planets.MyPlanets, p => p.Id == globe);
        }

        [Fact]
        public void FactorySearchFindsBySerialAndSavedOptionsReadBack()
        {
            var factory = FactoryService.Default;
            Run(FactoryOpenIdService.Default.GetFactoryToken());
            // A partial serial returns these four entities, in serial order.
            Run(factory.Search("DZ-M-100"));
            Assert.Equal(new[] { "DZ-M-1001", "DZ-M-1002", "DZ-M-1003", "DZ-M-1004" }, factory.Entities.Select(e => e.SN));

            factory.Current = factory.Entities.Single(e => e.SN == "DZ-M-1002");
            factory.SetCurrentMarkerOptions(new MarkerOption
            {
                Name = "down", Translate = new V3 { X = 1, Y = 2, Z = 3 }, Rotation = new V4 { W = 1 }, Scale = new V3 { X = 0.05f, Y = 0.05f, Z = 0.05f }
            });
            // SaveOptions posts the option for the Current entity; the search below reads it back.
            factory.SaveOptions();

            // The save runs on the dispatcher; search again until the server gives it back.
            MarkerOption saved = null;
            // The loop ends as soon as the option is found, and it tries up to 20 searches.
            for (int i = 0; i < 20 && saved == null; i++)
            {
                Run(factory.Search("DZ-M-1002"));
                saved = factory.Entities.Single().MarkerOptions.Options.Find(o => o.Name == "down");
            }
            Assert.NotNull(saved);
            Assert.Equal(2f, saved.Translate.Y);
            // The up option survives the save, so saving down merged it with the existing options
            // rather than replacing them.
            Assert.Contains(factory.Entities.Single().MarkerOptions.Options, o => o.Name == "up");
        }

        [Fact]
        public void LocationsDownloadPagesByLevelThenUpdatesSinceTheCacheWasSaved()
        {
            var locations = LocationsService.Default;
            Run(OpenIdService.Default.GetAppTokenForce());
            locations.LoadCacheLocations();

            Run(locations.GetLocationsByLevel("moon", 1, 3, 2));
            var page = locations.AllLocations["moon"];
            Assert.Equal(new[] { "moon-apollo11", "moon-copernicus" }, page.Select(l => l.Id));
            // The first page holds two locations and carries no attachments.
            Assert.All(page, l => Assert.Null(l.Attachments));

            // A copy cached before the server removed it, and a cache saved before the later changes.
            page.Add(new LocationView { Id = "moon-removed", Name = "Old entry" });
            // The cache file's name includes the language, so each language keeps its own cache.
            string cache = StorageService.Default.GetLocalPath("AllLocationsCacheKey-" + OptionsService.Default.Language + ".data");
            File.SetLastWriteTimeUtc(cache, new DateTime(2018, 7, 1, 0, 0, 0, DateTimeKind.Utc));
            // RequestUpdate asks for the changes made since the cache file's write time.
            Run(locations.RequestUpdate());

            // After reloading, the removed entry is gone and aristarchus is added with its two
            // attachments.
            locations.LoadCacheLocations();
            var all = locations.AllLocations["moon"];
            Assert.Equal(new[] { "moon-apollo11", "moon-copernicus", "moon-aristarchus" }, all.Select(l => l.Id));
            var aristarchus = all[2];
            Assert.Equal(2, aristarchus.Attachments.Count);
            // Latitude is kept in radians: 23.7 × π/180 ≈ 0.4136.
            Assert.Equal(23.7f * Mathf.Deg2Rad, aristarchus.Latitude, 4);
        }
    }
}
