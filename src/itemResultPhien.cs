using UnityEngine;

// A marker of a recent Tai Xiu round; a click opens that round's detail.
public class itemResultPhien : MonoBehaviour
{
	public long idPhien;
	public int xucXac1, xucXac2, xucXac3;
	public int index;

	void OnClick ()
	{
		ChiTietPhien detail = TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien> ();
		detail.curentIndex = index;
		detail.valuePhienId = idPhien;
		detail.show ();
	}
}
