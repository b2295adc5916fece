/*
 * Looks up a planet's description text in planet.json, whose name and description columns both
 * hold text ids. DescriptionByNameId matches the name id directly. DescriptionByName compares the
 * localized text of each name id, so its result depends on the current language. Both return null
 * when nothing matches.
 */
using System.Collections.Generic;
using DordeZo;

internal class PlanetDescriptionService
{
    public const string TableName = "planet.json";

    public PlanetDescriptionService() { }
    
    public static string DescriptionByNameId(int id)
    {
        var table = DordeZo.TableService.Get<PlanetTable>();
        int idx = table.name.IndexOf(id);
        if (idx == -1)
        {
            return null;
        }
        return TextService.TxtById(table.description[idx]);
    }

    public static string DescriptionByName(string name)
    {
        var table = DordeZo.TableService.Get<PlanetTable>();
        int idx = table.name.FindIndex(i => TextService.TxtById(i) == name);
        if (idx == -1)
        {
            return null;
        }
        return TextService.TxtById(table.description[idx]);
    }

    public class PlanetTable
    {
        public List<int> name { get; set; }
        public List<int> description { get; set; }
    }
}
