using System.Collections;
using DordeZo.Services;
using UnityEngine;

// 车间模式Main
public class FactoryMain : MonoBehaviour
{
    /// <summary>
    /// Runs before Start, so the debug ball is on before the token request begins.
    /// </summary>
    void Awake()
    {
        // 开启调试小球
        PlanetManager.Default.StartDebugBall();
    }

    void Start()
    {
        // 自动登录 & 跳转扫描场景
        StartCoroutine(GotoSelectMarkerPage());
    }

    IEnumerator GotoSelectMarkerPage()
    {
        // The dialogs' default button texts (ok, cancel) come from the text table.
        yield return DordeZo.TableService.LoadAllTables();
        // Waits for the factory token; the log line below reads FactoryTokens.Value, so the page
        // opens only after that read succeeds.
        yield return FactoryOpenIdService.Default.GetFactoryToken();
        LoggerService.Log("Got token:" + FactoryOpenIdService.Default.FactoryTokens.Value.AccessToken);
        // 跳转扫描
        TTUIPage.ShowPage<UISearch>();
    }

    void Update()
    {

    }
}
