/*
 * Start forces an app-token request through IoC and prints the token or a failure message;
 * clicking the object loads all planets and then the player's planets, printing each list.
 */
using System.Collections;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public string Name;

    void Start()
    {
        StartCoroutine(GetToken());
    }

    private void OnMouseDown()
    {
        StartCoroutine(Location());
    }

    void Update()
    {

    }

    IEnumerator Location()
    {
        var planet = DordeZo.IoC.Get<PlanetService>();
        var location = DordeZo.IoC.Get<LocationsService>();
        yield return planet.GetPlanets();
        print(planet.Planets);

        yield return planet.GetMyPlanets();
        print(planet.MyPlanets);

        Planet moon = planet.Planets[0];
    }

    IEnumerator GetToken()
    {
        var openId = DordeZo.IoC.Get<OpenIdService>();
        var task = openId.GetAppTokenForce();
        yield return task;
        // A null AppTokens after the forced request means it failed, so the coroutine stops before
        // reading Value.
        if (openId.AppTokens == null)
        {
            print("Failed to get App Token");
            yield break;
        }
        print(openId.AppTokens.Value.AccessToken);
    }
}
