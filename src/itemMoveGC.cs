using UnityEngine;
using System.Collections;

public class itemMoveGC : MonoBehaviour {
    public UILabel txValueChip;
    public TweenPosition twp;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public System.Collections.IEnumerator moveObj()
    {
        twp.ResetToBeginning();
        twp.enabled = true;
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }
}
