/*
 * Drives a row of AController indicators, either lighting the first count of them in array order
 * and dimming the rest, or switching every indicator's win state together.
 */
using UnityEngine;

public class AManager : MonoBehaviour {
    public AController[] As;

    public void TurnA(int count) {
        if (count == 0) {
            foreach (AController a in As) {
                a.Turn(false);
            }
        } else {
            // Clamps count to the array length; e.g. count 3 with five controllers lights indices
            // 0–2 and dims 3–4, and a negative count lights none.
            int n = Mathf.Min(count, As.Length);
            for (int i = 0; i < As.Length; i++) {
                As[i].Turn((i < n) ? true : false);
            }
        }
    }

    public void TurnWin(bool on) {
        for (int i = 0; i < As.Length; i++) {
            As[i].TurnWin(on);
        }
    }
}
