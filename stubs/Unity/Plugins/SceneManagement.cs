// Stand-in for UnityEngine.SceneManagement: the scripts import it; the host builds the one scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
