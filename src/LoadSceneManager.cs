/*
 * Lets a UI event load a scene by its build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour
{
    public void LoadScene(int index)
    {
        CUtils.LoadScene(index, true);
    }
}
