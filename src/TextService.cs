/*
 * Serves localized strings by numeric id from the language table that TableService holds. The
 * table file follows the OptionsService language: Chinese for "zh-Hans" and English for anything
 * else. ChangeLanguage is a coroutine that loads a new table, waits until no table load is
 * pending, sets ChangeState to Succeed and raises onLanguageChanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class TextService
{
    public const string ChineseTableName = "chinese.json";
    public const string EnglishTableName = "english.json";

    public static string CurrentLangeTable
    {
        get
        {
            switch (DordeZo.OptionsService.Default.Language)
            {
                case "zh-Hans":
                    return ChineseTableName;
                case "en":
                default:
                    return EnglishTableName;
            }
        }
    }

    public static DordeZo.Services.ServiceState ChangeState { get; private set; }

    public static EventHandler onLanguageChanged;

    public static IEnumerator ChangeLanguage(string name)
    {
        ChangeState = DordeZo.Services.ServiceState.Waiting;
        yield return DordeZo.TableService.LoadOneTable<TableLanguage>(name);
        yield return new WaitUntil(() =>
        {
            return DordeZo.TableService.WaitLoadTableCounter == 0;
        });
        ChangeState = DordeZo.Services.ServiceState.Succeed;
        if (onLanguageChanged != null)
        {
            // Handlers receive null for both sender and arguments.
            onLanguageChanged(null, null);
        }
    }

    public static string TxtById(int id)
    {
        var table = DordeZo.TableService.Get<TableLanguage>();

        if (table == null)
        {
            return null;
        }

        // BinarySearch requires the id column to be sorted ascending. A negative result means the
        // id is absent. Otherwise the text at the same index is returned.
        int idx = table.id.BinarySearch(id);

        if (idx < 0)
        {
            return null;
        }
        return table.text[idx];
    }

    public class TableLanguage
    {
        public List<int> id { get; set; }
        public List<string> text { get; set; }
    }
}
