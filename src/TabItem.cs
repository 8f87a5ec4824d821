    /*
     * Tab button that runs its stored callback on click; TabManager binds it by TabCode.
     */
    using UnityEngine;

public class TabItem : MonoBehaviour
{
    public int TabCode;
    public EndCallback ActionCall;

    public void init(EndCallback callFunc)
    {
        this.ActionCall = callFunc;
    }

    void OnClick()
    {
        if (ActionCall != null)
        {
            ActionCall();
        }
    }
}
