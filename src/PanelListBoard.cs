/*
 * Shows a scrollable list of boards. show activates the panel, clears ListBoardArea and builds one
 * BoardItem per CBoard, binding its click to a join request for that board id. Items are placed
 * from START_POSITION and OFFSET, and the Created flag decides whether items are instantiated or
 * taken from ListBoardItems.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelListBoard : MonoBehaviour
{
    public GameObject ListBoardArea;
    List<BoardItem> ListBoardItems;
    public UIScrollView UIScroll;

    Vector3 START_POSITION = new Vector3(-300, 125, 0);
    Vector3 OFFSET = new Vector3(300, -56, 0);
    Vector3 SCALE_PREFAB = new Vector3(1, 1, 1);
    bool Created
    {
        get;
        set;
    }

    public void show(List<CBoard> list_boards)
    {
        gameObject.SetActive(true);
        Utils.cleanAllChilds(ListBoardArea);
        ListBoardItems = new List<BoardItem>();
        for (int i = 0; i < list_boards.Count; i++)
        {
            // With col fixed at 1, x is -300 + 300 = 0 for every item. For y, i = 0 gives 125 + 56
            // = 181 and i = 2 gives 125 - 56 = 69.
            int row = i - 1;
            int col = 1;
            Vector3 position_prefab = new Vector3(START_POSITION.x + OFFSET.x * col, START_POSITION.y + OFFSET.y * row, 0);
            BoardItem bi = null;
            // A new prefab instance is named "board" plus the board id and stored in
            // ListBoardItems.
            if (!Created)
            {
                GameObject go = Utils.createGO(ResourceControllers.prefabBoardItem, ListBoardArea, SCALE_PREFAB, position_prefab);
                go.name = string.Format("{0}{1}", "board", list_boards[i].Id);
                bi = go.GetComponent<BoardItem>();
                ListBoardItems.Add(bi);
            }
            else
            {
                bi = ListBoardItems[i];
            }

            // Captured per iteration, so each click joins its own board.
            long board_id = list_boards[i].Id;
            bi.init(list_boards[i], () => onBoardItemClick(board_id));
        }
        UIScroll.ResetPosition();
    }

    public void removeAllBoardItem()
    {
        // Only the list of references is emptied; the item objects stay under ListBoardArea.
        ListBoardItems.Clear();
    }

    private void onBoardItemClick(long board_id)
    {
        // The loading overlay is shown before the join request is sent.
        GameController.onLoading(true);
        MessageSender.MJoinBoard(board_id, string.Empty);
    }
}
