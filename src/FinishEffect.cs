using UnityEngine;

public class FinishEffect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void endMove()
    {
        gameObject.SetActive(false);
    }
}
