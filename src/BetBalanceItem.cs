/*
 * Makes its game object drift upward at Speed (0.1) units per second while TimeExist counts down
 * from 1.5 seconds, then destroys the object.
 */
using UnityEngine;

public class BetBalanceItem : MonoBehaviour
{
    Vector3 CurrentPosition;
    float TimeExist = 1.5f;
    float Speed = 0.1f;
    // Use this for initialization
    void Start()
    {
        CurrentPosition = this.gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeExist >= 0)
        {
            TimeExist -= Time.deltaTime;
            Vector3 pos = this.gameObject.transform.position;
            pos.y += Time.deltaTime * Speed;
            this.gameObject.transform.position = pos;
        }
        else
        {
            // Runs on the first frame after TimeExist drops below zero, so the object lives about
            // 1.5 s plus one frame.
            Destroy(this.gameObject);
        }
    }
}
