/*
 * Static lookup tables keyed by item id strings: TempleteMap gives a model name, IconMap an icon
 * name and LabelMap a size label or null. Ids ending in s map to the same values as the same id
 * without it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectItemTemplete
{
    //新的选择界面，项数据结构
    //1.模型prefab，2.封面贴图，3.底图用

    public static string PaperModel = "marker_paper";
    public static string CassiniModel = "marker_cassini";
    public static string PlanetModel12 = "PlanetModel12";
    public static string PlanetModel03 = "PlanetModel03";
    public static string PlanetModel08 = "PlanetModel08";

    public static string SaturnModel03 = "SaturnModel03";
    public static string UranusModel03 = "UranusModel03";

    public static string ModelFootprint = "ModelFootprint";
    public static string LunarNotebook = "LunarNotebook";

    /// <summary>
    /// Built during static initialization from the string fields above it, which C# initializes
    /// first in text order, so later reassigning a field leaves this map unchanged. The img and env
    /// ids share the paper or Cassini model, and Saturn and Uranus get their own models while the
    /// other 03 planets share PlanetModel03. Indexing a missing id throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> TempleteMap = new Dictionary<string, string>() { {"imgMoon",PaperModel},{"imgCassini",CassiniModel},{"envMoon",PaperModel},{"envCassini",CassiniModel},
        {"moon03",PlanetModel03},{"moon08",PlanetModel08},{"moon",PlanetModel12},
        {"mercury03",PlanetModel03},{"venus03",PlanetModel03},{"earth03",PlanetModel03},{"mars03",PlanetModel03},
        {"jupiter03",PlanetModel03},{"saturn03",SaturnModel03},{"uranus03",UranusModel03},{"neptune03",PlanetModel03},
        {"pluto03",PlanetModel03},{"mercury03s",PlanetModel03},{"venus03s",PlanetModel03},{"earth03s",PlanetModel03},
        {"mars03s",PlanetModel03},{"jupiter03s",PlanetModel03},{"saturn03s",SaturnModel03},{"uranus03s",UranusModel03},
        {"neptune03s",PlanetModel03},{"pluto03s",PlanetModel03},
        {"footprint",ModelFootprint},{"notebooklunar",LunarNotebook}};

    /// <summary>
    /// These icon names equal the main item ids, so for example moon maps to moon in IconMap.
    /// </summary>
    public static string IconLunarPro = "moon";
    public static string IconLunarRegular = "moon08";
    public static string IconLunarMini = "moon03";
    public static string IconMercuryMini = "mercury03";
    public static string IconVenusMini = "venus03";
    public static string IconEarthMini = "earth03";
    public static string IconMarsMini = "mars03";
    public static string IconJupiterMini = "jupiter03";
    public static string IconSaturnMini = "saturn03";
    public static string IconUranusMini = "uranus03";
    public static string IconNeptuneMini = "neptune03";
    public static string IconPlutoMini = "pluto03";
    public static string IconPaperLunar = "imgMoon";
    public static string IconPaperCassini = "imgCassini";
    public static string IconFootprint = "footprint";
    public static string IconAdd = "new";
    public static string IconLunarNotebook = "notebooklunar";
    public static string IconEarthNotebook = "notebookearth";
    public static string IconActivityPoster = "activityPoster";

    /// <summary>
    /// Has 29 keys, two more than the other maps (notebookearth and activityPoster), so those two
    /// ids throw with the indexer in TempleteMap and LabelMap. Suffixed ids share icons: saturn03s
    /// gives saturn03.
    /// </summary>
    public static Dictionary<string, string> IconMap = new Dictionary<string, string>() { {"imgMoon",IconPaperLunar},{"imgCassini",IconPaperCassini},{"envMoon",IconPaperLunar},{"envCassini",IconPaperCassini},
        {"moon03",IconLunarMini},{"moon08",IconLunarRegular},{"moon",IconLunarPro},
        {"mercury03",IconMercuryMini},{"venus03",IconVenusMini},{"earth03",IconEarthMini},{"mars03",IconMarsMini},
        {"jupiter03",IconJupiterMini},{"saturn03",IconSaturnMini},{"uranus03",IconUranusMini},{"neptune03",IconNeptuneMini},
        {"pluto03",IconPlutoMini},{"mercury03s",IconMercuryMini},{"venus03s",IconVenusMini},{"earth03s",IconEarthMini},
        {"mars03s",IconMarsMini},{"jupiter03s",IconJupiterMini},{"saturn03s",IconSaturnMini},{"uranus03s",IconUranusMini},
        {"neptune03s",IconNeptuneMini},{"pluto03s",IconPlutoMini},
        {"footprint",IconFootprint},{"notebooklunar",IconLunarNotebook},
        {"notebookearth",IconEarthNotebook},{"activityPoster",IconActivityPoster},};

    /// <summary>
    /// Mini goes with the 03 ids, Regular with moon08 and Pro with moon.
    /// </summary>
    public static string LabelRegular = "Regular";
    public static string LabelMini = "Mini";
    public static string LabelPro = "Pro";
    /// <summary>
    /// A null value marks an id with no label; TryGetValue still succeeds for it and yields null.
    /// </summary>
    public static Dictionary<string, string> LabelMap = new Dictionary<string, string>() { {"imgMoon",null},{"imgCassini",null},{"envMoon",null},{"envCassini",null},
        {"moon03",LabelMini},{"moon08",LabelRegular},{"moon",LabelPro},
        {"mercury03",LabelMini},{"venus03",LabelMini},{"earth03",LabelMini},{"mars03",LabelMini},
        {"jupiter03",LabelMini},{"saturn03",LabelMini},{"uranus03",LabelMini},{"neptune03",LabelMini},
        {"pluto03",LabelMini},{"mercury03s",LabelMini},{"venus03s",LabelMini},{"earth03s",LabelMini},
        {"mars03s",LabelMini},{"jupiter03s",LabelMini},{"saturn03s",LabelMini},{"uranus03s",LabelMini},
        {"neptune03s",LabelMini},{"pluto03s",LabelMini},
        {"footprint",null},{"notebooklunar",null}};
}
