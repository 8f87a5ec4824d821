using UnityEngine;

// One chip button of the Xoc Dia table: the value a tap on a bet square bets.
public class CoinController : MonoBehaviour
{
    public int Index;
    public long Amount;
    public UILabel lblValue;
    public GameObject Selected;

    public void SetValue(long value)
    {
        Amount = value;
        lblValue.text = AppUtils.FormatMoney(value);
    }

    public void Active()
    {
        Selected.SetActive(true);
    }

    public void Deactive()
    {
        Selected.SetActive(false);
    }

    void OnClick()
    {
        XocDiaController.Instance.SelectCoin(this);
    }
}
