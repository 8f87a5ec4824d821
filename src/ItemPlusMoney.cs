/*
 * Each enable restarts the object at posStart; Update lifts it by speed per frame until local y
 * reaches posMax.
 */
using UnityEngine;

public class ItemPlusMoney : MonoBehaviour {

	public bool show = false;
	public float speed = 0.2f;
	public float posMax = 100;
	public Vector3 posStart = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		gameObject.transform.localPosition = posStart;
		show = true;
	}

	void Update()
	{
		if (show) {
			gameObject.transform.localPosition += Vector3.up * speed;
			if(gameObject.transform.localPosition.y >= posMax) {
				show = false;
				// Resetting before deactivating leaves it at the start point for the next enable.
				gameObject.transform.localPosition = posStart;
				gameObject.SetActive(false);
				return;
			}
		}
	}
}
