/*
 * Loads JSON tables from the "tables" folder of StreamingAssets and keeps one deserialized object
 * per table type. LoadAllTables loads the language, AR object, planet and status tables one after
 * another. Get returns a table by type, or null before that table is loaded. WaitLoadTableCounter
 * counts loads in progress so callers can wait for it to reach zero.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace DordeZo
{
    internal class TableService
    {
        public const string Folder = "tables";

        public static IEnumerator LoadAllTables()
        {
            yield return LoadOneTable<TextService.TableLanguage>(TextService.CurrentLangeTable);
            yield return LoadOneTable<ArDisplayObjectService.ArObjectTable>(ArDisplayObjectService.TableName);
            yield return LoadOneTable<PlanetDescriptionService.PlanetTable>(PlanetDescriptionService.TableName);
            yield return LoadOneTable<ArDisplayStatusService.StatusTable>(ArDisplayStatusService.TableName);
        }

        public static IEnumerator LoadOneTable<T>(string name)
        {
            yield return start<T>(name);
        }

        public static int WaitLoadTableCounter { get; private set; }

        public static IEnumerator Init<T>(string name)
        {
            WaitLoadTableCounter++;
            string filepath = Path.Combine(Folder, name);
            var loader = new StreamingAssetsLoader();
            yield return loader.Load(filepath);

            string jsonStr = Encoding.UTF8.GetString(loader.CurrentData);
            T table = JsonConvert.DeserializeObject<T>(jsonStr);
            // Tables are keyed by runtime type, so loading another table of the same type, such as
            // a different language, replaces the earlier one.
            tableDict[table.GetType()] = table;

            WaitLoadTableCounter--;
        }

        static IEnumerator start<T>(string name)
        {
            yield return Init<T>(name);
        }

        static Dictionary<Type, System.Object> tableDict = new Dictionary<Type, System.Object>();

        public static T Get<T>() where T : class
        {
            var type = typeof(T);

            // Returns null before the table of that type has finished loading.
            if (!tableDict.ContainsKey(type))
            {
                return null;
            }

            return (tableDict[type] as T);
        }
    }
}
