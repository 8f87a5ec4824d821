using UnityEngine;

// The slot machine's lever: a spin pulls it (its tween plays once).
public class DragBtRoll : MonoBehaviour
{
    public UITweener tweenRoll;

    public void Roll()
    {
        tweenRoll.ResetToBeginning();
        tweenRoll.PlayForward();
    }
}
