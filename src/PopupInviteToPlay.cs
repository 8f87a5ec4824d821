/*
 * Runs the invite-to-play dialog, whose tab index doubles as an InviteToPlayType. show() wires the
 * tab headers, creates the selection list and opens tab 0. A tab click clears every tab and
 * requests that tab's player list. show(type, players) then stacks one row per player in that tab.
 * Row clicks add or remove player ids in ListInviteIds, and check all or uncheck all change every
 * row at once. Invite sends the selected ids and closes the dialog. show() must run before any tab
 * or invite call, because ListInviteIds is created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupInviteToPlay : MonoBehaviour
{
    public List<TabHeader> ListTabHeaders;
    public List<GameObject> ListTabContents;

    public GameObject btnCheckAll;
    public GameObject btnUncheckAll;

    public GameObject AllPlayerScrollBar;
    public GameObject FriendScrollBar;

    /// <summary>
    /// Rows start at y = -22 and each following row sits 68 lower, so the third row lands at -22 -
    /// 136 = -158.
    /// </summary>
    private Vector3 START_POSITION = new Vector3(0, -22, 0);
    private Vector3 OFFSET = new Vector3(0, -68, 0);

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }

    private List<int> ListInviteIds { get; set; }
    private List<int> ListPlayerIds { get; set; }
    private List<InviteToPlayItem> ListInviteItems { get; set; }

    public void show()
    {
        this.gameObject.SetActive(true);

        foreach (TabHeader head in ListTabHeaders)
        {
            // The index is captured per header so each click handler opens its own tab.
            int index = ListTabHeaders.IndexOf(head);
            head.init(delegate()
            {
                this.onTabHeaderClick(index);
            });
        }

        this.ListInviteIds = new List<int>();

        this.onTabHeaderClick(0);	// select all
    }

    public void show(InviteToPlayType invite_type, List<CPlayer> list_players)
    {
        // Contents are indexed by the enum value, so the tab order must match InviteToPlayType.
        GameObject parent = ListTabContents[(int)invite_type];
        Utils.cleanAllChilds(parent);

        // Both lists are rebuilt for each player list, so ListInviteItems[index] is the row for
        // list_players[index].
        this.ListPlayerIds = new List<int>();
        this.ListInviteItems = new List<InviteToPlayItem>();

        Vector3 current_pos = START_POSITION;

        foreach (CPlayer player in list_players)
        {
            GameObject go_item = Utils.createGO(ResourceControllers.prefabInviteToPlayItem, parent, Vector3.zero, current_pos);
            InviteToPlayItem script_item = go_item.GetComponent<InviteToPlayItem>();

            // IndexOf returns the first match, so if the same player object appears twice, both
            // rows report the first index.
            int index = list_players.IndexOf(player);

            int player_id = player.Id;
            script_item.show(player, delegate()
            {
                this.onInviteItemClick(index, player_id);
            });

            current_pos += OFFSET;

            this.ListPlayerIds.Add(player_id);
            this.ListInviteItems.Add(script_item);
        }
    }
	
    private void onTabHeaderClick(int index)
    {
        foreach (TabHeader head in this.ListTabHeaders)
        {
            head.onSelect(false);
        }

        foreach (GameObject content in this.ListTabContents)
        {
            content.SetActive(false);
            // The rows of every tab are destroyed. The row lists are replaced only when the next
            // player list arrives.
            Utils.cleanAllChilds(content);
        }

        this.ListTabHeaders[index].onSelect(true);
        this.ListTabContents[index].SetActive(true);

        if (index == 0)
        {
            AllPlayerScrollBar.SetActive(true);
            FriendScrollBar.SetActive(false);
        }
        else
        {
            AllPlayerScrollBar.SetActive(false);
            FriendScrollBar.SetActive(true);
        }

        // Switching tabs discards the current selection and shows the check-all button again.
        this.ListInviteIds.Clear();
        this.btnCheckAll.SetActive(true);
        this.btnUncheckAll.SetActive(false);

        MessageSender.MGetPlayerToInvite((InviteToPlayType)index);
    }

    private void onInviteItemClick(int index, int player_id)
    {
        // A selected id is deselected and removed. Any other id is selected and added.
        if (this.ListInviteIds.IndexOf(player_id) >= 0)
        {
            this.ListInviteItems[index].onSelect(false);
            this.ListInviteIds.Remove(player_id);
        }
        else
        {
            this.ListInviteItems[index].onSelect(true);
            this.ListInviteIds.Add(player_id);
        }
    }

    public void onCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    public void onCheckAllClick()
    {
        if (this.ListPlayerIds == null || this.ListPlayerIds.Count == 0)
        {
            return;
        }

        // A copy is taken so later removals from the selection leave ListPlayerIds intact.
        this.ListInviteIds = new List<int>(this.ListPlayerIds);

        foreach (InviteToPlayItem item in this.ListInviteItems)
        {
            item.onSelect(true);
        }

        this.btnCheckAll.SetActive(false);
        this.btnUncheckAll.SetActive(true);
    }

    public void onUncheckAllClick()
    {
        if (this.ListPlayerIds == null || this.ListPlayerIds.Count == 0)
        {
            return;
        }

        this.ListInviteIds.Clear();

        foreach (InviteToPlayItem item in this.ListInviteItems)
        {
            item.onSelect(false);
        }

        this.btnCheckAll.SetActive(true);
        this.btnUncheckAll.SetActive(false);
    }

    public void onInviteClick()
    {
        // With no selection nothing is sent. Otherwise the ids go out, loading is shown and the
        // dialog closes.
        if (this.ListInviteIds.Count == 0)
        {
            return;
        }

        MessageSender.MInviteToPlay(this.ListInviteIds.ToArray());

        GameController.onLoading(true);

        this.gameObject.SetActive(false);
    }
}
