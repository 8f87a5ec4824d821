using System;
using UnityEngine;

// An on/off switch of the settings popup: a tap flips it and reports the new value.
public class SettingSwitch : MonoBehaviour
{
    public GameObject On;
    public GameObject Off;

    public Action<bool> OnValueChange;

    private bool value;

    public bool Value
    {
        get { return value; }
        set
        {
            this.value = value;
            On.SetActive(value);
            Off.SetActive(!value);
        }
    }

    void OnClick()
    {
        Value = !Value;
        if (OnValueChange != null)
            OnValueChange(Value);
    }
}
