/*
 * Popup amount picker. show opens it with a range, a start value and a callback. The slider
 * position maps linearly to an amount, which is rounded through Utils.getApproximateNumber with
 * 100 and shown formatted. Accept passes the amount to the callback; cancel or Escape only hides
 * the popup.
 */
using UnityEngine;

public class CSlider : MonoBehaviour
{
    public UILabel lblValue;
    public UISlider Slider;

    [HideInInspector]
    public long Value { get; set; }
    private long Min { get; set; }
    private long Max { get; set; }
    private int Step { get; set; }
    private SlderCallBack ActionWhenAccept { get; set; }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            this.gameObject.SetActive(false);
        }
    }

    public void show(long min, long max, long value, SlderCallBack callback)
    {
        this.gameObject.SetActive(true);
        Min = min;
        Max = max;

        ActionWhenAccept = callback;

        Value = Utils.getApproximateNumber(value, 100);
        // A zero-width range would divide by zero, so the slider is pinned at its end.
        if (Max != Min)
        {
            Slider.value = (float)(Value - Min) / (float)(Max - Min);
        }
        else {
            Slider.value = 1;
        }
        
        onSliderChange();
    }

    public void onSliderChange() {
        // For example, min 1000, max 5000 and slider 0.5 give 3000 before rounding.
        float newValue = Min + Slider.value * (Max - Min);
        Value = Utils.getApproximateNumber((long)newValue, 100);
        lblValue.text = AppUtils.FormatMoney(Value, true, string.Empty, string.Empty);
    }

    public void onAcceptClick() {
        if (ActionWhenAccept != null) {
            ActionWhenAccept(Value);
        }
        this.gameObject.SetActive(false);
    }

    public void onCancelclick() {
        this.gameObject.SetActive(false);
    }
}
