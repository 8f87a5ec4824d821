using UnityEngine;

public class ItemChiTietPhien : MonoBehaviour
{

    public UILabel time, userName, hoanTien, datTien;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
