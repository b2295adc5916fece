/*
 * Keeps a fixed set of image and AR environment identifiers in which each id maps to itself, so
 * EntityKey returns the same string for a known id and null otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity端获取，使用进行标识
/// </summary>
namespace DordeZo.Model
{
    internal class PlanetVirtualInfos
    {
        public const string ImageMoonID1 = "imgMoon";
        public const string ImageCassini = "imgCassini";

        public const string EnvARMoon = "envMoon";

        public const string EnvARCassini = "envCassini";

        public static Dictionary<string, string> ImageIdSet = new Dictionary<string, string>()
        {
            {ImageMoonID1, ImageMoonID1},
            {ImageCassini, ImageCassini},
            { EnvARMoon, EnvARMoon },
            { EnvARCassini, EnvARCassini }
        };


        public static bool ExistsID(string id)
        {
            return ImageIdSet.ContainsKey(id);
        }

        /// <summary>
        /// EntityKey("envMoon") returns "envMoon", while an unknown id returns null; a null id
        /// makes the dictionary lookup throw.
        /// </summary>
        public static string EntityKey(string id)
        {
            if (ExistsID(id))
                return ImageIdSet[id];
            return null;
        }
    }
}
