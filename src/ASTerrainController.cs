/*
 * Loads Mapbox terrain for a location and animates it into place. LoadTerrain is a coroutine that
 * flattens and moves the map, centres it on the location at a zoom read from the location's
 * attachment, and then polls the active tiles each frame to report loading progress until the
 * visualizer finishes. If any tile failed it shows an error message. Otherwise it sets the map's
 * height from the lowest sampled terrain, rescales it from the first tile's scale, and tweens it
 * upward.
 */
using DG.Tweening;
using Mapbox.Unity.Map;
using Newtonsoft.Json;
using DordeZo;
using DordeZo.Model;
using DordeZo.Services;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class ASTerrainController : MonoBehaviour
{
    public UILoadingComponent Loading;
    AbstractMap Map;

    // Use this for initialization
    void Start()
    {
        Map = GetComponentInChildren<AbstractMap>();
    }

    void OnEnable()
    {
        Map = GetComponentInChildren<AbstractMap>();
    }

    /// <summary>
    /// Must run as a coroutine; it waits for the end of a frame after each map change before
    /// polling the tiles.
    /// </summary>
    public IEnumerator LoadTerrain(LocationView location)
    {
        var scale = Map.transform.localScale;
        Map.transform.localScale = new Vector3(scale.x, 0.01f, scale.z);
        Map.transform.localPosition = new Vector3(0f, -1100f, 130f);
        yield return new WaitForEndOfFrame(); 
        // Location coordinates are in radians; dividing by PI and multiplying by 180 converts them
        // to degrees for Mapbox.
        var pos = new Mapbox.Utils.Vector2d(location.Latitude / Mathf.PI * 180f, location.Longitude / Mathf.PI * 180f);
        var zoomLevel = GetZoomLevel(location);
        Map.UpdateMap(pos, zoomLevel);
        yield return new WaitForEndOfFrame();

        while (true)
        {
            int totalTiles = Map.MapVisualizer.ActiveTiles.Count;
            // Zero tiles counts as one, so progress reads 0 instead of dividing by zero.
            totalTiles = totalTiles == 0 ? 1 : totalTiles;
            int mapTextureLoaded = Map.MapVisualizer.ActiveTiles.Values.
                Count(t => t.RasterDataState == Mapbox.Unity.MeshGeneration.Enums.TilePropertyState.Loaded);
            int heightTextureLoaded = Map.MapVisualizer.ActiveTiles.Values.
                Count(t => t.HeightDataState == Mapbox.Unity.MeshGeneration.Enums.TilePropertyState.Loaded);
            // Each tile counts twice, once for raster and once for height, so progress runs from 0
            // to 1; 4 tiles with 3 rasters and 1 height loaded give (3+1)/4/2 = 0.5.
            float progress = ((float)mapTextureLoaded + heightTextureLoaded) / totalTiles / 2f;

            Loading.Progress = progress;
            if (Map.MapVisualizer.State == ModuleState.Finished)
            {
                break;
            }
            yield return null;
        }
        var tiles = Map.MapVisualizer.ActiveTiles.Values.ToList();
        // A single tile whose raster or height data failed shows the error and skips placement.
        var hasError = tiles.Any(t => t.HeightDataState == Mapbox.Unity.MeshGeneration.Enums.TilePropertyState.Error
            || t.RasterDataState == Mapbox.Unity.MeshGeneration.Enums.TilePropertyState.Error);
        if (hasError)
        {
            // error
            MessageService2.Error(TextService.TxtById(67), TextService.TxtById(69));
        }
        else
        {
            float h = 0;
            h = this.Map.transform.localPosition.y;
            var min = GetMinHeight();
            // Lower terrain lifts the map: a minimum height of 20 gives 50 - 30 = 20, and a
            // minimum of 0 gives 50.
            h = 50 - min * 1.5f;
            Map.transform.localPosition = new Vector3(0f, h, 150f);
            var tile = Map.MapVisualizer.ActiveTiles.Values.First();
            var s = tile.transform.localScale.x;
            // Dividing by the first tile's x scale offsets the tile scale; y stays at 0.01 until
            // the tween.
            Map.transform.localScale = new Vector3(1.3f / s, 0.01f, 1.45f / s);
            // The DOTween call animates the y scale from 0.01 to 1.5 over two seconds.
            Map.transform.DOScaleY(1.5f, 2f);
        }

    }

    private float GetZoomLevel(LocationView location)
    {
        var meta = location.Attachments.FirstOrDefault(a => a.Title == "meta:mapbox");
        var metaObj = JsonConvert.DeserializeObject<MapboxMeta>(meta.Content);

        return metaObj.zoom;
    }


    public class MapboxMeta
    {
        public float zoom { get; set; }
    }

    /// <summary>
    /// Samples each active tile on a sampleCount by sampleCount grid and returns the lowest height
    /// over all tiles.
    /// </summary>
    private float GetMinHeight()
    {
        var simpleCnt = Map.Terrain.LayerProperty.modificationOptions.sampleCount;
        var min = Map.MapVisualizer.ActiveTiles.Values.Min(tile =>
        {
            float minHeight = 500000;
            for (int j = 0; j < simpleCnt; j++)
            {
                for (int k = 0; k < simpleCnt; k++)
                {
                    // Coordinates run from 0 to (n-1)/n; with sampleCount 4 they are 0, 0.25, 0.5
                    // and 0.75.
                    var h = tile.QueryHeightData((1.0f) / (simpleCnt) * j, (1.0f) / (simpleCnt) * k);
                    minHeight = Mathf.Min(h, minHeight);
                }
            }
            return minHeight;
        });

        return min;
    }
    public void HideTerrain()
    {
    }
}
