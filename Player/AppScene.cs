// The app scene's root objects, made from the project's own classes with the links their code reads
// (a Unity scene is not a file here): the entry objects (Entry, LogManager, ServiceManager, Main),
// the AR camera, and the managers the pages reach through Default/Instance. Art the code reads is
// left blank. Tests call AppScene.Build() to get the Player's own scene without stdin.
using DordeZo;
using UnityEngine;

public static class AppScene
{
    public static GameObject Build()
    {
        // Entry registers the shared services before any other script asks for them.
        GameObject root = new GameObject("Main");
        root.AddComponent<Entry>();
        GameObject camera = new GameObject("ARCamera", typeof(Camera));
        camera.tag = "MainCamera";

        // Managers first, so their Awake has set Default/Instance before the pages ask for them.
        // The planet the scan pages show: its AR and image models, and the container of its locations.
        GameObject planet = new GameObject("Planet");
        new GameObject("LocationContainer").transform.SetParent(planet.transform, false);
        GameObject planets = Inactive("PlanetManager");
        PlanetManager planetManager = planets.AddComponent<PlanetManager>();
        planetManager.PlanetGameObject = planet;
        planetManager.PlanetGameObjectAR = Child(planet, "PlanetAR", typeof(MeshRenderer), typeof(Animator));
        planetManager.PlanetGameObjectIMG = Child(planet, "PlanetIMG", typeof(MeshRenderer), typeof(Animator));
        planets.SetActive(true);
        GameObject viewer = new GameObject("LocationViewer");
        GameObject locations = Inactive("LocationManager");
        LocationManager location = locations.AddComponent<LocationManager>();
        location.PlanetObject = planet;
        location.ViewCameraObject = camera;
        location.viewer = viewer.AddComponent<LocationViewer>();
        location.PointInfoPreFab = new GameObject("LocationPointer");
        location.PointInfoPreFab.SetActive(false);
        locations.SetActive(true);

        GameObject assets = Inactive("AssetsLoadManager2");
        AssetsLoadManager2 loader = assets.AddComponent<AssetsLoadManager2>();
        loader.defaultAssetsNames = new string[0];
        loader.defaultSceneComponetNames = new string[0];
        loader.sceneComponetDefault = new GameObject[0];
        assets.SetActive(true);

        new GameObject("CameraManager", typeof(CameraManager));

        GameObject sound = Inactive("SoundManager");
        GameObject music = new GameObject("MainAudioSource", typeof(AudioSource));
        music.transform.SetParent(sound.transform, false);
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.MainAudioSource = music.GetComponent<AudioSource>();
        soundManager.MainBackgroundMusic = AudioClip.Create("MainBackgroundMusic", 44100, 1, 44100, false);
        sound.SetActive(true);

        AddARManager(camera);

        root.AddComponent<LogManager>();
        root.AddComponent<ServiceManager>();
        root.AddComponent<Main>().gameCamera = camera;
        return root;
    }

    /// <summary>ARManager with its dataset loader and EnvARManager, linked before their Awake reads them.</summary>
    internal static void AddARManager(GameObject camera)
    {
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
    }

    internal static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    internal static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
