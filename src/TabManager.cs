/*
 * Switches between tabs by toggling a pair of sprites for each tab. Each time it is enabled, it
 * binds every TabItem to changetab with that item's TabCode and then selects tab 0.
 */
using UnityEngine;

public class TabManager : MonoBehaviour
{
    public TabItem[] TabObj;
    public UISprite[] NewSprite;
    public UISprite[] CurrentSprite;
    int activeTab = -1;
    void OnEnable()
    {
        for (int i = 0; i < TabObj.Length; i++)
        {
            // Copied into a local so each delegate captures its own code instead of the shared
            // loop variable.
            var id = TabObj[i].TabCode;
            EndCallback action = delegate { this.changetab(id); };
            TabObj[i].init(action);
        }
        changetab(0);
    }

    void showTab(int index)
    {
        NewSprite[index].gameObject.SetActive(true);
        CurrentSprite[index].gameObject.SetActive(false);
    }


    void hideTab(int index)
    {
        NewSprite[index].gameObject.SetActive(false);
        CurrentSprite[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// tabcode is compared with array indices, so each TabCode must equal its position in TabObj.
    /// The selected tab shows its NewSprite, and the others show their CurrentSprite.
    /// </summary>
    public void changetab(int tabcode)
    {
        {
            activeTab = tabcode;
            for (int i = 0; i < TabObj.Length; i++)
            {
                if (i == tabcode)
                {
                    showTab(i);
                }
                else
                {
                    hideTab(i);
                }
            }
        }
    }
}
