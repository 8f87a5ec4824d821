/*
 * A clickable box that reports its position to the slot machine manager when clicked, and can
 * briefly flash an effect sprite.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour {
    public int posBox { get; set; }
    public UISprite sprEffect;
    public UILabel sprValueThuong;
	// Use this for initialization
	void Start () {
	
	}
    void OnClick() {
        MiniSlotMachineManager.Instance.btOpenBox(posBox);
    }

    public void startEffect(string[] listSpr, float timeDelay) {
        StartCoroutine(EffectOpenBox(listSpr, timeDelay));
    }
    /// <summary>
    /// Shows the effect sprite, waits timeDelay seconds of scaled time, then hides it again.
    /// </summary>
    public IEnumerator EffectOpenBox(string[] listSpr, float timeDelay) {
        sprEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(timeDelay);
        sprEffect.gameObject.SetActive(false);
    }
}
