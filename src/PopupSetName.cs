/*
 * Lets the user choose a name. On confirm or Return, a name that passes the username check and the
 * bad-word filter is sent with loading shown, and a filtered name gets a toast.
 */
using UnityEngine;

public class PopupSetName : MonoBehaviour 
{
    public UIInput txtSetName;
    public UIButton btnOk;

    public void onConfirm()
    {
        if (AppUtils.ValidateUsername(txtSetName.value))
        {
            if (!Utils.FilterBadWord(txtSetName.value))
            {
                GameController.onLoading(true);
                MessageSender.MSetName(txtSetName.value);
            }
            else
            {
                GameController.showToast(Localization.Get("sensitive_name"));
            }           
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            this.onConfirm();
        }
    }
}
