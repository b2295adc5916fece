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
        // The planet rig the scan pages show, as the scripts find it: PlanetTarget/Moon_basic at the
        // world's centre (the tracked target, as Vuforia centres the world on it) with the AR camera
        // in front, its AR and image models, the planets and sun around it, the galaxy backdrop, the
        // mesh ball and the container of its locations.
        camera.transform.position = new Vector3(0, 0, -300);
        GameObject target = new GameObject("PlanetTarget");
        GameObject planet = Child(target, "Moon_basic");
        new GameObject("LocationContainer").transform.SetParent(planet.transform, false);
        GameObject planets = Inactive("PlanetManager");
        PlanetManager planetManager = planets.AddComponent<PlanetManager>();
        planetManager.PlanetTarget = target;
        planetManager.PlanetGameObject = planet;
        planetManager.PlanetGameObjectAR = Child(planet, "Moon_basic_objectar", typeof(MeshRenderer), typeof(Animator), typeof(PlanetARLight));
        planetManager.PlanetGameObjectIMG = Child(planet, "Moon_basic_img", typeof(MeshRenderer), typeof(Animator), typeof(ImageARLight));
        planetManager.PlanetMesh = Child(planet, "PlanetMesh", typeof(MeshRenderer));
        planetManager.galaxyenvGameObject = OtherPlanets(planet, planetManager.PlanetGameObjectAR);
        planet.AddComponent<TouchPlanet>();
        planets.SetActive(true);
        GameObject locations = Inactive("LocationManager");
        LocationManager location = locations.AddComponent<LocationManager>();
        location.PlanetObject = planet;
        location.ViewCameraObject = camera;
        AddLocationViews(location);
        locations.SetActive(true);
        // The earth notebook's landmarks come from this pool, its prefab a view (Image, name text, a click trigger).
        new GameObject("LandmarkFactory").AddComponent<LandmarkFactory>().prefab = ((GameObject)Resources.Load("prefabs/Landmark")).GetComponent<Landmark>();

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
        GameObject ar = Inactive("Managers");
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

    /// <summary>
    /// The location pointer and the viewer, views (location/) that their code needs whole before their
    /// Awake: the pointer (a Collider for taps, the four type icons blank sprites) and the viewer with
    /// its ring (item, display and line prefabs, the item's image and video panels, the curves).
    /// </summary>
    static void AddLocationViews(LocationManager location)
    {
        GameObject viewer = Object.Instantiate((GameObject)Resources.Load("location/LocationViewer"));
        viewer.name = "LocationViewer";
        location.viewer = viewer.GetComponent<LocationViewer>();
        location.PointInfoPreFab = (GameObject)Resources.Load("location/LocationPointer");
        LocationPointer pointer = location.PointInfoPreFab.GetComponent<LocationPointer>();
        pointer.imgTerrain = Blank("terrain");
        pointer.imgSpacecraft = Blank("spacecraft");
        pointer.imgAnimation = Blank("animation");
        pointer.imgModel = Blank("model");
    }

    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// The galaxy around the planet: galaxy_env_paraset fades its first two children and the
    /// renderers it is linked to; PlanetsSateliteSun on the same object places the sun and the
    /// satellites and turns the atmospheres on.
    /// </summary>
    static GameObject OtherPlanets(GameObject planet, GameObject moonAR)
    {
        GameObject other = Inactive("OtherPlanets");
        other.transform.SetParent(planet.transform, false);
        other.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        Child(other, "stars", typeof(MeshRenderer));
        Child(other, "sun_glow", typeof(MeshRenderer));
        galaxy_env_paraset env = other.AddComponent<galaxy_env_paraset>();
        env.galaxy_env_animatorCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        env.Moon_basci_objectAR = moonAR;
        env.sun = Child(other, "sun", typeof(MeshRenderer));
        env.sun_ray = Child(other, "sun_ray", typeof(MeshRenderer));
        env.saturn_shadow = Child(other, "saturn_shadow", typeof(MeshRenderer));
        env.saturn_ring = Child(other, "saturn_ring", typeof(MeshRenderer));
        env.uranus_ring = Child(other, "uranus_ring", typeof(MeshRenderer));
        env.satelite_shape = new GameObject[0];
        PlanetsSateliteSun sun = other.AddComponent<PlanetsSateliteSun>();
        sun.SunTrans = env.sun.transform;
        sun.SateLite_TransformManager = Child(other, "SateLites").transform;
        sun.SateLitesTrans = Inactive("SateLite");
        Child(sun.SateLitesTrans, "Shape", typeof(MeshRenderer));
        sun.earth_cloud = env.earth_cloud = Child(other, "earth_cloud", typeof(MeshRenderer));
        sun.earth_atmosphere = env.earth_atmosphere = Child(other, "earth_atmosphere", typeof(MeshRenderer));
        sun.venus_atmosphere = env.venus_atmosphere = Child(other, "venus_atmosphere", typeof(MeshRenderer));
        sun.satrun_env = Child(other, "satrun_env");
        sun.Uranus_env = Child(other, "Uranus_env");
        sun.earth = sun.moon = sun.satelite = sun.Io = sun.Charon = sun.Triton = new Material((Shader)null);
        other.SetActive(true);
        return other;
    }

    /// <summary>A child with the components; a renderer gets a blank material, as the scene's art would give it.</summary>
    internal static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        if (go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().sharedMaterial = new Material((Shader)null);
        }
        return go;
    }

    internal static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
