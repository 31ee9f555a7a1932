/*
 * Waits on a loading scene until the internet check passes, then loads build index 1. TimeInScene
 * counts up in LateUpdate. For the first second the connection-lost panel stays hidden; after that
 * it shows whenever InternetReachabilityVerifier has not reported NetVerified.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneScript : MonoBehaviour
{
    public GameObject ConnectionLost;

    private float TimeInScene;

    private bool netVerified;

    private void Start()
    {
        
    }

    private void LateUpdate()
    {
        TimeInScene += Time.deltaTime;
        if(TimeInScene >= 1)
        {
            netVerified = InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified;
            if(netVerified == false)
            {
                ConnectionLost.SetActive(true);

            }
            else
            {
                //if its on, turn it off
                if(ConnectionLost.activeSelf == true)
                {
                    ConnectionLost.SetActive(false);
                }
            }

        }
        else
        {
            ConnectionLost.SetActive(false);
        }

        // The next scene needs at least two seconds and a verified connection; without a
        // connection it keeps waiting.
        if (TimeInScene >= 2 && netVerified == true)
        {
            SceneManager.LoadScene(1);
        }


    }
}
