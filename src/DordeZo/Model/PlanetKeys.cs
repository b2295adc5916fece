/*
 * String keys for planets and product targets, plus helpers that classify a key by the display
 * object type ArDisplayObjectService returns for it. The constants are compared by value with
 * stored PlanetKey strings, as in PlanetEntity's switch, so changing a value stops existing keys
 * from matching.
 */
using UnityEngine;
using Vuforia;

namespace DordeZo.Model
{
    /// <summary>
    /// Each Is* helper looks the key up again on every call and compares only the returned type. A
    /// key's class therefore comes from that data, not from the constant group it belongs to below.
    /// </summary>
    internal class PlanetKeys
    {
        /// <summary>
        /// The three lunar models: PlanetEntity gives LunarMini and LunarRegular the card preset
        /// and LunarPro the model preset.
        /// </summary>
        public const string LunarPro = "moon";
        public const string LunarRegular = "moon08";
        public const string LunarMini = "moon03";

        /// <summary>
        /// PlanetEntity gives both image keys and both EnvAR keys the image preset.
        /// </summary>
        public const string LunarImage = "imgMoon";
        public const string CassiniImage = "imgCassini";

        public const string LunarEnvAR = "envMoon";
        public const string CassiniEnvAR = "envCassini";

        /// <summary>
        /// These keys and all the remaining ones below are not named in PlanetEntity's switch, so
        /// there they get the model preset.
        /// </summary>
        public const string MercuryMini = "mercury03";
        public const string VenusMini = "venus03";
        public const string EarthMini = "earth03";
        public const string MarsMini = "mars03";
        public const string JupiterMini = "jupiter03";
        public const string SaturnMini = "saturn03";
        public const string UranusMini = "uranus03";
        public const string NeptuneMini = "neptune03";
        public const string PlutoMini = "pluto03";

        public const string MercuryMiniS = "mercury03s";
        public const string VenusMiniS = "venus03s";
        public const string EarthMiniS = "earth03s";
        public const string MarsMiniS = "mars03s";
        public const string JupiterMiniS = "jupiter03s";
        public const string SaturnMiniS = "saturn03s";
        public const string UranusMiniS = "uranus03s";
        public const string NeptuneMiniS = "neptune03s";
        public const string PlutoMiniS = "pluto03s";

        public const string Footprint = "footprint";

        public const string LunarNotebook = "notebooklunar";
        public const string EarthNotebook = "notebookearth";

        public const string ActivityPoster = "activityPoster";

        public static bool IsImage(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.Image;
        }

        public static bool IsCard(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.Card;
        }

        public static bool IsModel(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.Model;
        }

        public static bool IsMini(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.Mini;
        }

        public static bool IsRegular(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.Regular;
        }

        public static bool IsEnvAR(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.EnvAR;
        }

        public static bool IsActivityPoster(string target)
        {
            return ArDisplayObjectService.GetDataByKey(target).type == ArDisplayObjectData.ObjectType.ActivityPoster;
        }
    }
}
