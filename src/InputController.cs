/*
 * Handles OnSelect on one of two bet inputs, told apart by this object's name. It sets the other
 * input to "0" and clears a lone "0" in the selected one. It then records the side in
 * TaiXiuBoardController's curentBetType and calls TaiXiuManager's onChangeInputBet.
 */
using UnityEngine;

public class InputController :  MonoBehaviour {


    public UIInput inputBetTai, inputBetXiu;

    // Use this for initialization
    void Start () {

    }

   /// <summary>
   /// An object with any other name does nothing here.
   /// </summary>
   private void OnSelect()
   {
       if (this.gameObject.name == "ValueBetTai")
       {
           inputBetXiu.value = "0";
           if(inputBetTai.value == "0")
           {
               inputBetTai.value = string.Empty;
           }
           TaiXiuBoardController.Instance.curentBetType = BetType.TAI;
           TaiXiuManager.Instance.onChangeInputBet();

           
       }
       else if(this.gameObject.name == "ValueBetXiu")
       {
           inputBetTai.value = "0";
           if(inputBetXiu.value == "0")
           {
               inputBetXiu.value = string.Empty;
           }
           TaiXiuBoardController.Instance.curentBetType = BetType.XIU;
           TaiXiuManager.Instance.onChangeInputBet();

           
       }
   }
}
