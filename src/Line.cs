using System.Collections;
using UnityEngine;

// One reel of the slot machine (built by SlotMachine.InitArena). On a spin result it spins, the
// reels stopping one after the other, lands on its column of SlotMachine.RolledItem (tiles from
// row 2 down), and the last reel to stop hands over to SlotMachine.FindMatch.
public class Line : MonoBehaviour
{
    const float SPIN_TIME = 1f;
    const float STOP_STEP = 0.3f;
    const float FRAME = 0.05f;

    public int idx;
    public Tile[] _items;

    public void onRollResponse()
    {
        StartCoroutine(spin());
    }

    IEnumerator spin()
    {
        for (float t = 0; t < SPIN_TIME + idx * STOP_STEP; t += FRAME)
        {
            foreach (Tile tile in _items)
                tile.SetTileType(Random.Range(0, PayData.totalSymbols));
            yield return new WaitForSeconds(FRAME);
        }
        int[] column = SlotMachine.RolledItem[idx];
        for (int row = 0; row < column.Length && row + 2 < _items.Length; row++)
            _items[row + 2].SetTileType(column[row]);
        if (idx == SlotMachine.RolledItem.Count - 1)
            _items[0].slotMachine.FindMatch();
    }
}
