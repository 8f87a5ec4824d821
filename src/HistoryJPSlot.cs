/*
 * Fills a scrolling grid with jackpot winner rows, reusing pooled rows across calls and adding new
 * ones only when a list outgrows the pool.
 */
using System.Collections.Generic;
using UnityEngine;

// The slot machine's jackpot winners (reply 514): rows [0] time, [1] name, [2] long amount, shown
// as JPItem rows.
public class HistoryJPSlot : MonoBehaviour
{
    public GameObject JPItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;

    private List<JPItem> JPItems = new List<JPItem>();

    public void loadItemsJackPot(object[][] data)
    {
        gameObject.SetActive(true);
        // Hiding every pooled row first keeps leftovers from a longer earlier list off screen.
        foreach (JPItem item in JPItems)
            item.gameObject.SetActive(false);
        for (int i = 0; i < data.Length; i++)
        {
            if (JPItems.Count <= i)
                JPItems.Add(NGUITools.AddChild(Grid.gameObject, JPItemPrefab).GetComponent<JPItem>());
            JPItems[i].gameObject.SetActive(true);
            // Rank starts at 1; the amount must be a boxed long, or unboxing throws.
            JPItems[i].SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
        }
        Grid.Reposition();
        ScrollView.ResetPosition();
    }
}
