/*
 * Works out which planet belongs to the current day, going by the server's clock rather than the
 * device's. CheckDate has to run as a coroutine first. It fetches JSON holding the server time and
 * a marker URL, and stores the server's local calendar day in ServerToday. TodayPlanet then looks
 * that day up in a fixed date table, and PlanetTitle and PlanetInfo map the planet name to text
 * ids that TextService resolves. One lazily created instance is shared through Default.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using DordeZo;
using UnityEngine;
using UnityEngine.Networking;

public class ActivityPosterService
{
    private static readonly string[] allPlanet = new string[] { "earth", "venus", "mercury", "mars", "jupiter", "saturn", "uranus", "neptune", "pluto" };

    // 根据当前时间确定第几天，返回这一天的活动行星 
    // 第一天（起始值）idx 0 地球 earth
    // 第二天      idx 1 金星 venus
    // 第三天      idx 2 水星 mercury
    // 第四天      idx 3 火星 mars
    // 第五天      idx 4 木星 jupiter
    // 第六天      idx 5 土星 saturn
    // 第七天      idx 6 天王星 uranus
    // 第八天      idx 7 海王星 neptune
    // 第九天      idx 8 冥王星 pluto

    private readonly Dictionary<DateTime, string> _datePlanetDict;
    private readonly Dictionary<string, int> _planetInfoDict;
    private readonly Dictionary<string, int> _planetTitleDict;

    private ActivityPosterService()
    {
        // Keys are midnight values for nine consecutive days, taken in allPlanet order, so they
        // match only the Date part that CheckDate stores.
        _datePlanetDict = new Dictionary<DateTime, string>
        {
            {new DateTime(2018,06,19), allPlanet[0]},
            {new DateTime(2018,06,20), allPlanet[1]},
            {new DateTime(2018,06,21), allPlanet[2]},
            {new DateTime(2018,06,22), allPlanet[3]},
            {new DateTime(2018,06,23), allPlanet[4]},
            {new DateTime(2018,06,24), allPlanet[5]},
            {new DateTime(2018,06,25), allPlanet[6]},
            {new DateTime(2018,06,26), allPlanet[7]},
            {new DateTime(2018,06,27), allPlanet[8]},
        };
        
        // Maps a planet name to a TextService text id for PlanetInfo, and _planetTitleDict does
        // the same for PlanetTitle. The keys must spell names exactly as in allPlanet, because
        // TodayPlanet's value indexes both tables.
        _planetInfoDict = new Dictionary<string, int>
        {
            {"mercury", 109},
            {"venus", 110},
            {"earth", 111 },
            {"mars", 112 },
            {"jupiter", 113 },
            {"saturn", 114 },
            {"uranus", 115},
            {"neptune", 116},
            {"pluto", 117 }
        };

        _planetTitleDict = new Dictionary<string, int>
        {
            {"mercury", 86},
            {"venus", 87},
            {"earth", 88 },
            {"mars", 89 },
            {"jupiter", 90 },
            {"saturn", 91 },
            {"uranus", 92},
            {"neptune", 93},
            {"pluto", 94 }
        };
    }

    private static ActivityPosterService _instance = null;

    public static ActivityPosterService Default
    {
        get
        {
            // The instance is created on the first read, and every later read returns that same
            // object.
            return _instance ?? (_instance = new ActivityPosterService());
        }
    }


    public IEnumerator CheckDate()
    {
        var checkUrl = "https://funcs.example/api/posters";
        var req = UnityWebRequest.Get(checkUrl);
        // The coroutine resumes once the request has finished, and the body is then read as JSON.
        yield return req.SendWebRequest();
        var response = req.downloadHandler.text;
        var dateData = JsonConvert.DeserializeObject<DateStruct>(response);
        MarkerUrl = dateData.markers;
        // The server time is converted to local time before taking its Date, so the day boundary
        // follows the device's time zone. DateTime equality compares ticks only, so this value
        // matches the table's unspecified-kind keys.
        var serverTimeLocal = dateData.time.ToLocalTime();
        ServerToday = serverTimeLocal.Date;
    }

    private struct DateStruct
    {
        public string markers { get; set; }
        public DateTime time { get; set; }

    }

    public DateTime ServerToday { get; private set; }

    public string MarkerUrl { get; private set; }

    public string TodayPlanet
    {
        get
        {
            var today = ServerToday;
            var todayPlanet = string.Empty;
            // On a day missing from the table, TryGetValue overwrites the empty start value with
            // null, so null is returned. Until CheckDate completes, ServerToday is
            // DateTime.MinValue, which is not in the table.
            _datePlanetDict.TryGetValue(today, out todayPlanet);
            return todayPlanet;
        }
    }

    public string PlanetTitle
    {
        get
        {
            var planetTitleId = _planetTitleDict[TodayPlanet];
            return TextService.TxtById(planetTitleId);
        }
    }

    public string PlanetInfo
    {
        get
        {
            var planetInfoTxtId = _planetInfoDict[TodayPlanet];
            return TextService.TxtById(planetInfoTxtId);
        }
    }

    public bool IsActive
    {
        get
        {
            return false;
        }
    }
}
