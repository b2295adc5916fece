/*
 * Reads AR display objects from the arobject.json table, which TableService holds as parallel
 * column lists, and turns one row into an ArDisplayObjectData. GetDataByKey finds the key's row
 * index, reads that index from every column and resolves text ids through TextService. Asset names
 * are stored in a single string separated by '|'.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ArDisplayObjectData
{
    public int id;
    public string key;
    public string marker;
    public string assets;
    public string scene_bundle;
    public string name;
    public int product_id;
    public string product_name;
    public string info_lb;
    public ObjectType type;
    public int transform_id;
    public string location_key;

    public enum ObjectType
    {
        Image,
        Card,
        Model,
        Mini,
        Regular,
        EnvAR,
        ActivityPoster,
        FromProduct
    }

    public string[] AllAssets()
    {
        // Example: "a|b" gives ["a","b"], and a string with no '|' gives one element.
        return assets.Split(new char[] { '|' });
    }

    public string DefaultAssets()
    {
        return AllAssets()[0];
    }
}

internal class ArDisplayObjectService
{
    public const string TableName = "arobject.json";

    public ArDisplayObjectService() { }

    public static ArDisplayObjectData GetDataByKey(string key)
    {
        var table = DordeZo.TableService.Get<ArObjectTable>();
        // The table must already be loaded, because Get returns null before that. An absent key
        // returns null.
        int idx = table.key.IndexOf(key);
        if (idx == -1)
        {
            return null;
        }
        // id holds the row index, not a stored id.
        return new ArDisplayObjectData()
        {
            id = idx,
            key = key,
            marker = table.marker[idx],
            assets = table.assets[idx],
            scene_bundle = table.scene_bundle[idx],
            name = TextService.TxtById(table.name[idx]),
            product_id = table.planetname[idx],
            product_name = TextService.TxtById(table.planetname[idx]),
            type = (ArDisplayObjectData.ObjectType) table.type[idx],
            info_lb = TextService.TxtById(table.info_lb[idx]),
            transform_id = table.transform_id[idx],
            location_key = table.location_key[idx],

        };
    }

    /// <summary>
    /// Each list is a column, and index i across all the lists is one row, so the lists must have
    /// equal lengths.
    /// </summary>
    public class ArObjectTable
    {
        public List<string> key { get; set; }
        public List<int> name { get; set; }
        public List<string> assets { get; set; }
        public List<string> scene_bundle { get; set; }
        public List<string> marker { get; set; }
        public List<int> planetname { get; set; }
        public List<int> type { get; set; }
        public List<int> info_lb { get; set; }
        public List<int> transform_id { get; set; }
        public List<string> location_key { get; set; }
    }
}
