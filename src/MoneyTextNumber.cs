/*
 * Keeps a UILabel showing the player's Zen or Gold balance from Mine, chosen by isZen. Awake fills
 * in the label if unassigned, lets InBoard instances follow GameController.TypeMoneyBet unless it
 * is Unknown, and subscribes to Mine's change events. Each handler ignores changes to the other
 * currency, and OnDestroy unsubscribes.
 */
using UnityEngine;


public class MoneyTextNumber : MonoBehaviour
{
    public bool isZen = false;
    public UILabel myNumber;

    public bool InBoard = false;
    void Awake()
    {
        if (myNumber == null)
        {
            myNumber = this.gameObject.GetComponent<UILabel>();
        }
        if (InBoard)
            if (GameController.TypeMoneyBet != TypeMoney.Unknown)
            {
                isZen = GameController.TypeMoneyBet == TypeMoney.Zen ? true : false;
            }
        if (myNumber != null)
        {
            Mine.OnZenChange += OnZenChange;
            Mine.OnGoldChange += OnGoldChange;
            OnZenChange();
            OnGoldChange();
        }
    }
    void OnEnable()
    {
        // Re-reads the balance each time the object is enabled.
        myNumber.text = AppUtils.FormatMoney(isZen ? Mine.Zen : Mine.Gold, true);
    }
    void OnDestroy()
    {
        Mine.OnZenChange -= OnZenChange;
        Mine.OnGoldChange -= OnGoldChange;
    }
    void OnZenChange()
    {
        if (!isZen)
            return;
        if (myNumber != null)
        {
            myNumber.text = AppUtils.FormatMoney(isZen ? Mine.Zen : Mine.Gold, true);
        }
    }
    void OnGoldChange()
    {
        if (isZen)
            return;
        if (myNumber != null)
        {
            myNumber.text = AppUtils.FormatMoney(isZen ? Mine.Zen : Mine.Gold, true);
        }
    }
}
