// Stand-in for the Unity engine: scene loading, whose objects the host builds.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement;

public record struct Scene(string name);

public static class SceneManager
{
    static Scene active;

    // the host builds the scene's objects here
    public static event Action<Scene> sceneLoaded;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName)
    {
        // Loads at once here; Unity finishes on the next frame.
        GameObject.scene.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
        active = new Scene(sceneName);
        sceneLoaded?.Invoke(active);
    }
}
