/*
 * Loads a named scene once FadeView's fade-out finishes, keeping the name in a static field until
 * the fade callback runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger
{
    static string sceneName;
    public static void LoadScene(string name)
    {
        sceneName = name;

        FadeView.instance.onFadeFinished += OnFadeFinished;
        FadeView.instance.FadeOut();
    }

    public static void OnFadeFinished()
    {
        SceneManager.LoadScene(sceneName);
    }
}
