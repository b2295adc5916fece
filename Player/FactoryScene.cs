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

        // ARManager reads its dataset loader and EnvARManager in Awake, so the links go in first.
        GameObject ar = Inactive("ARManager");
        GameObject dataSets = Inactive("ObjectMarkerDataSetLoader");
        dataSets.AddComponent<ObjectMarkerDataSetLoader>().ARManagerObj = ar;
        GameObject envAr = Inactive("EnvARManager");
        envAr.AddComponent<EnvARManager>().Camera = camera;
        ARManager arManager = ar.AddComponent<ARManager>();
        arManager.ObjectMarkerDatasetLoaderObj = dataSets;
        arManager.EnvARManager = envAr;
        ar.SetActive(true);
        dataSets.SetActive(true);
        envAr.SetActive(true);

        // The moon: PlanetTarget/Moon_basic holds points_manager/Moon_basic_debug and its two marked
        // points, which StartDebugBall looks up and the rotations turn about.
        GameObject target = new GameObject("PlanetTarget");
        GameObject moon = Child("Moon_basic", target);
        GameObject debug = Child("Moon_basic_debug", Child("points_manager", moon), typeof(MeshRenderer));
        Child("gebaini_location", debug).transform.localPosition = new Vector3(0, 1, 0);
        Child("digukeng_location", debug).transform.localPosition = new Vector3(1, 0, 0);
        GameObject planets = Inactive("PlanetManager");
        PlanetManager planetManager = planets.AddComponent<PlanetManager>();
        planetManager.PlanetTarget = target;
        planetManager.PlanetGameObject = moon;
        planetManager.PlanetGameObjectIMG = Child("Moon_basic_img", target, typeof(MeshRenderer), typeof(Animator));
        planetManager.PlanetGameObjectAR = Child("Moon_basic_objectar", target, typeof(MeshRenderer), typeof(Animator));
        planets.SetActive(true);

        // FactoryMain.Awake turns the debug ball on through PlanetManager.Default, so it comes last.
        root.AddComponent<FactoryMain>();
        return root;
    }

    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(string name, GameObject parent, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
