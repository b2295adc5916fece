// Stand-in for UnityEngine.SceneManagement (Unity engine): src only names the namespace in `using`s, and
// calls nothing in it, so it holds just LoadSceneMode to make the namespace exist.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
