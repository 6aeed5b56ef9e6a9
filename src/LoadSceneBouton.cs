/*
 * Replaces the current scene with the one at the given build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneBouton : MonoBehaviour
{
    public void MoveToScene(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }
}
