using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class CUtils
{
    /// <summary>
    /// There is no screen fader; the scene is loaded straight away.
    /// </summary>
    public static void LoadScene(int sceneIndex, bool useScreenFader)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public static void SetText(this GameObject obj, string value)
    {
        obj.GetComponent<Text>().text = value;
    }
}
