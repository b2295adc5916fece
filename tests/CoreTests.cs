using DordeZo;
using DordeZo.Services;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The first jobs on the engine core: tables from StreamingAssets, storage in the persistent path.</summary>
    public class CoreTests : EngineTest
    {
        [Fact]
        public void LoadAllTablesReadsEveryTableFromStreamingAssets()
        {
            Engine.StreamingAssetsPath = Data("StreamingAssets");
            Run(TableService.LoadAllTables());
            Assert.Equal(0, TableService.WaitLoadTableCounter);
            Assert.Equal("Moon", TextService.TxtById(1));
            var moon = ArDisplayObjectService.GetDataByKey("moon");
            Assert.Equal("moon_OT", moon.marker);
            Assert.Equal("The Moon circles the Earth.", moon.info_lb);
            Assert.Equal("The Moon circles the Earth.", PlanetDescriptionService.DescriptionByNameId(1));
            // The moon's status row has no location point filter, so the lookup is expected to
            // give null here, not a number.
            Assert.Null(ArDisplayStatusService.StatusByKey("moon").LocationPointMaxCountFilter);
        }

        [Fact]
        public void StorageServiceSavesAndReadsBackInThePersistentPath()
        {
            var storage = new StorageService();
            storage.Save("MediaHost", "http://127.0.0.1:5080");
            storage.SaveFile("cache/a.bin", new byte[] { 1, 2, 3 });

            Assert.StartsWith(Persistent, storage.GetLocalPath("MediaHost.data"));
            // A freshly made StorageService reads the saved value back, so reading does not depend
            // on the instance that saved it.
            Assert.Equal("http://127.0.0.1:5080", new StorageService().MediaHost);
            Assert.Equal(new byte[] { 1, 2, 3 }, storage.GetFile("cache/a.bin"));
            // A file that was never saved reads back as an empty array, not null.
            Assert.Empty(storage.GetFile("cache/missing.bin"));
            storage.DeleteData("MediaHost");
            Assert.Null(storage.MediaHost);
        }
    }
}
