/*
 * Builds a PlanetManager.Status from the arstatus.json row matching a key, using the same
 * one-list-per-column layout as the other tables. An unknown key returns a new Status with its
 * default values.
 */
using System;
using System.Collections.Generic;

internal class ArDisplayStatusService
{
    public const string TableName = "arstatus.json";

    public ArDisplayStatusService() { }

    public static PlanetManager.Status StatusByKey(string key)
    {
        StatusTable table = DordeZo.TableService.Get<StatusTable>();
        int index = table.key.IndexOf(key);
        PlanetManager.Status status = new PlanetManager.Status();

        if (index == -1)
        {
            return status;
        }

        status.MoonAr = table.object_ar[index];
        status.MoonTexture = table.texture[index];
        status.MeshBall = table.mesh[index];
        status.MoonDebug = table.debug[index];
        status.LocationPoint = table.location_pointer[index];
        status.Galaxy = table.galaxy[index];
        // A value of -1 in the level and count columns means no filter and becomes null. Example:
        // an lp_max_count of 3 gives 3, and -1 gives null.
        status.LocationPointMaxLevelFilter = table.lp_max_level[index] == -1 ? (int?)null : table.lp_max_level[index];
        status.LocationPointMaxCountFilter = table.lp_max_count[index] == -1 ? (int?)null : table.lp_max_count[index];
        status.Draggable = table.draggable[index];
        return status;
    }

    /// <summary>
    /// Parallel columns: index i of every list is the same row, and key is searched linearly.
    /// </summary>
    public class StatusTable
    {
        public List<string> key { get; set; }
        public List<bool> object_ar { get; set; }
        public List<bool> texture { get; set; }
        public List<bool> debug { get; set; }
        public List<bool> mesh { get; set; }
        public List<bool> location_pointer { get; set; }
        public List<bool> galaxy { get; set; }
        public List<int> lp_max_level { get; set; }
        public List<int> lp_max_count { get; set; }
        public List<bool> draggable { get; set; }
    }
}
