// The factory tool's scene root objects (FactoryMain and what it calls), made from the project's own
// classes with the links their code reads (a Unity scene is not a file here): Entry (the dispatcher
// and services), the AR and UI cameras, ARManager with its dataset loader, PlanetManager with the debug
// moon it turns, then FactoryMain. Art is left blank. Tests call FactoryScene.Build() too.
using DordeZo;
using UnityEngine;

public static class FactoryScene
{
    public static GameObject Build()
    {
        GameObject root = new GameObject("FactoryMain");
        root.AddComponent<Entry>();
        GameObject camera = new GameObject("ARCamera", typeof(Camera));
        camera.tag = "MainCamera";
        new GameObject("UICamera", typeof(Camera));

        AppScene.AddARManager(camera);

        // The moon: PlanetTarget/Moon_basic holds points_manager/Moon_basic_debug and its two marked
        // points, which StartDebugBall looks up and the rotations turn about.
        GameObject target = new GameObject("PlanetTarget");
        GameObject moon = AppScene.Child(target, "Moon_basic");
        GameObject debug = AppScene.Child(AppScene.Child(moon, "points_manager"), "Moon_basic_debug", typeof(MeshRenderer));
        AppScene.Child(debug, "gebaini_location").transform.localPosition = new Vector3(0, 1, 0);
        AppScene.Child(debug, "digukeng_location").transform.localPosition = new Vector3(1, 0, 0);
        GameObject planets = AppScene.Inactive("PlanetManager");
        PlanetManager planetManager = planets.AddComponent<PlanetManager>();
        planetManager.PlanetTarget = target;
        planetManager.PlanetGameObject = moon;
        planetManager.PlanetGameObjectIMG = AppScene.Child(target, "Moon_basic_img", typeof(MeshRenderer), typeof(Animator));
        planetManager.PlanetGameObjectAR = AppScene.Child(target, "Moon_basic_objectar", typeof(MeshRenderer), typeof(Animator));
        planets.SetActive(true);

        // FactoryMain.Awake turns the debug ball on through PlanetManager.Default, so it comes last.
        root.AddComponent<FactoryMain>();
        return root;
    }
}
