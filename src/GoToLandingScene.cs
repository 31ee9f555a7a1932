/*
 * Loads the scene at build index 0 when GoToLanding is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToLandingScene : MonoBehaviour
{
    public void GoToLanding()
    {
        SceneManager.LoadScene(0);
    }
}
