using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{
    // Loads the race scene of that name.
    public void GoToStage(string stageName)
    {
        SceneManager.LoadScene(stageName);
    }
}
