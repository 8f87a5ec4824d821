/*
 * Treats a loading screen left active for 122 seconds as stuck: it ends the loading state, then
 * disconnects Photon if connected or otherwise reloads the current scene.
 */
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingTimeOut : MonoBehaviour
{
    private const float MAX_TIME_OUT = 122f;
    private float timeCount = MAX_TIME_OUT;

    void OnEnable()
    {
        this.timeCount = LoadingTimeOut.MAX_TIME_OUT;
    }
    
    void OnDisable()
    {
        this.timeCount = LoadingTimeOut.MAX_TIME_OUT;
    }
    
    void Update()
    {
        // Fires once per enable, because timeCount stays at or below zero until OnEnable or
        // OnDisable resets it.
        if (this.timeCount > 0f)
        {
            this.timeCount -= Time.deltaTime;
            if (this.timeCount <= 0f)
            {
                GameController.onLoadComplete();
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                else
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }
        }
    }
}
