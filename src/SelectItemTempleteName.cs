/*
 * Maps planet keys to the names of their template prefabs. PaperModel, CassiniModel and
 * AddNewModel are defined alongside but are not used in the map.
 */
using System.Collections.Generic;

public class SelectItemTempleteName
{
    public static string PaperModel = "marker_paper";
    public static string CassiniModel = "marker_cassini";
    public static string MoonModel = "BallModel";
    public static string MoonModel3 = "BallModel3";
    public static string MoonModel8 = "BallModel8";
    public static string AddNewModel = "planet_wiresphere";

    /// <summary>
    /// Filled once from the field values at static initialization, so later changes to those fields
    /// do not change the map. "moon" maps to MoonModel, "moon08" to MoonModel8, and every other key
    /// to MoonModel3.
    /// </summary>
    public static Dictionary<string, string> TempleteMap = new Dictionary<string, string>()
    {
        {"moon03", MoonModel3},
        {"moon08", MoonModel8},
        {"moon", MoonModel},
        {"mercury03", MoonModel3},
        {"venus03", MoonModel3},
        {"earth03", MoonModel3},
        {"mars03", MoonModel3},
        {"jupiter03", MoonModel3},
        {"saturn03", MoonModel3},
        {"uranus03", MoonModel3},
        {"neptune03", MoonModel3},
        {"pluto03", MoonModel3},
        {"mercury03s", MoonModel3},
        {"venus03s", MoonModel3},
        {"earth03s", MoonModel3},
        {"mars03s", MoonModel3},
        {"jupiter03s", MoonModel3},
        {"saturn03s", MoonModel3},
        {"uranus03s", MoonModel3},
        {"neptune03s", MoonModel3},
        {"pluto03s", MoonModel3},
    };
    
}
