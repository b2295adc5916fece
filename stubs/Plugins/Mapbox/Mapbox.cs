// Stand-in for the Mapbox Maps SDK for Unity (namespaces Mapbox.*): only what src/Mapbox/ and
// ASTerrainController use. There is no tile service here: UpdateMap keeps the centre and zoom, lays one
// flat tile (a child UnityTile, raster and height "loaded", height 0 everywhere) and puts the
// visualizer in its Finished state; MapboxAccess keeps the location-collection choice.
using System.Collections.Generic;
using UnityEngine;
using Mapbox.Unity.MeshGeneration.Data;
using Mapbox.Unity.MeshGeneration.Enums;
using Mapbox.Utils;

namespace Mapbox.Utils
{
    public struct Vector2d
    {
        public double x;
        public double y;

        public Vector2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() { return x + ", " + y; }
    }
}

namespace Mapbox.Unity
{
    public class MapboxAccess
    {
        private static MapboxAccess instance;
        public static MapboxAccess Instance { get { return instance ?? (instance = new MapboxAccess()); } }

        private bool locationCollection = true;

        public void SetLocationCollectionState(bool enable)
        {
            locationCollection = enable;
        }
    }
}

namespace Mapbox.Unity.Location
{
    /// <summary>The SDK's device location source; src/ only imports the namespace (UIScanViewPlanet).</summary>
    public interface ILocationProvider
    {
    }
}

namespace Mapbox.Unity.MeshGeneration.Enums
{
    public enum TilePropertyState { None, Loading, Loaded, Error, Cancelled, Unregistered }
}

namespace Mapbox.Unity.MeshGeneration.Data
{
    public class UnityTile : MonoBehaviour
    {
        public TilePropertyState RasterDataState = TilePropertyState.None;
        public TilePropertyState HeightDataState = TilePropertyState.None;

        /// <summary>Height at a point of the tile given in 0..1 coordinates; the stand-in's tiles are flat.</summary>
        public float QueryHeightData(float x, float y) { return 0f; }
    }

    /// <summary>A vector feature of a tile (geometry and properties); held by VectorEntity only.</summary>
    public class VectorFeatureUnity
    {
    }
}

namespace Mapbox.Map
{
    public struct UnwrappedTileId
    {
        public int Z;
        public int X;
        public int Y;

        public UnwrappedTileId(int z, int x, int y)
        {
            Z = z;
            X = x;
            Y = y;
        }
    }
}

namespace Mapbox.Unity.Map
{
    public enum ModuleState { Initialized, Working, Finished }

    public class AbstractMapVisualizer
    {
        public ModuleState State = ModuleState.Initialized;
        public Dictionary<Mapbox.Map.UnwrappedTileId, UnityTile> ActiveTiles = new Dictionary<Mapbox.Map.UnwrappedTileId, UnityTile>();
    }

    public class ElevationModificationOptions
    {
        public int sampleCount = 10;
    }

    public class ElevationLayerProperties
    {
        public ElevationModificationOptions modificationOptions = new ElevationModificationOptions();
    }

    public class TerrainLayer
    {
        public ElevationLayerProperties LayerProperty = new ElevationLayerProperties();
    }

    public class AbstractMap : MonoBehaviour
    {
        public AbstractMapVisualizer MapVisualizer = new AbstractMapVisualizer();
        public TerrainLayer Terrain = new TerrainLayer();
        public Vector2d CenterLatitudeLongitude;
        public float Zoom;

        public void UpdateMap(Vector2d latLon, float zoom)
        {
            CenterLatitudeLongitude = latLon;
            Zoom = zoom;
            foreach (var old in MapVisualizer.ActiveTiles.Values)
            {
                if (old != null)
                {
                    Destroy(old.gameObject);
                }
            }
            MapVisualizer.ActiveTiles.Clear();
            var tile = new GameObject("Tile").AddComponent<UnityTile>();
            tile.transform.SetParent(transform, false);
            tile.RasterDataState = TilePropertyState.Loaded;
            tile.HeightDataState = TilePropertyState.Loaded;
            int z = Mathf.RoundToInt(zoom);
            int n = 1 << Mathf.Clamp(z, 0, 30);
            int x = (int)((latLon.y + 180.0) / 360.0 * n);
            double lat = latLon.x * System.Math.PI / 180.0;
            int y = (int)((1.0 - System.Math.Log(System.Math.Tan(lat) + 1.0 / System.Math.Cos(lat)) / System.Math.PI) / 2.0 * n);
            MapVisualizer.ActiveTiles[new Mapbox.Map.UnwrappedTileId(z, x, y)] = tile;
            MapVisualizer.State = ModuleState.Finished;
        }
    }
}
