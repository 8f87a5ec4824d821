/*
 * The slot machine's bonus game: a spin that wins the bonus grants a number of boxes to open, each
 * hiding a prize. btShowMiniSlotMachine asks the server to start it (sub-operation 490, answered by
 * 490 with the game), btOpenBox opens one box (491, answered by 491: [1] int box, [2] long prize).
 * Every answer, like the join reply of a player who left during the bonus game, carries the
 * openings left in [18] and the prize so far in [19], the keys of the spin result. When no opening
 * is left the main reels come back.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class MiniSlotMachineManager : MonoBehaviour
{
    public static MiniSlotMachineManager Instance;
    public List<Box> ListBox;
    public UILabel lblCount;
    public UILabel lblTotal;

    private int count;

    void Awake()
    {
        Instance = this;
    }

    public void btShowMiniSlotMachine()
    {
        send(490, null);
    }

    public void btOpenBox(int pos)
    {
        if (count > 0)
            send(491, pos);
    }

    void send(int subOperation, object box)
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, SlotMachine.Instance.Code },
            { (byte)PARAM.SUB_OP, subOperation }
        };
        if (box != null)
            data[1] = box;
        MiniGameManager.SendMessage(data);
    }

    public void createMiniSlotMachine(OperationResponse operationResponse)
    {
        joinMiniSlotMachine(operationResponse);
        for (int i = 0; i < ListBox.Count; i++)
            ListBox[i].sprValueThuong.text = string.Empty;
    }

    public void joinMiniSlotMachine(OperationResponse operationResponse)
    {
        SlotMachine.Instance.objGameMain.SetActive(false);
        gameObject.SetActive(true);
        for (int i = 0; i < ListBox.Count; i++)
            ListBox[i].posBox = i;
        showState(operationResponse);
    }

    public void openBoxMSM(OperationResponse operationResponse)
    {
        Box box = ListBox[(int)operationResponse[(byte)1]];
        box.sprValueThuong.text = AppUtils.FormatMoney((long)operationResponse[(byte)2]);
        box.startEffect(null, 1f);
        showState(operationResponse);
        if (count <= 0)
            StartCoroutine(close());
    }

    void showState(OperationResponse operationResponse)
    {
        count = (int)operationResponse[(byte)18];
        lblCount.text = count.ToString();
        lblTotal.text = AppUtils.FormatMoney((long)operationResponse[(byte)19]);
    }

    IEnumerator close()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
        SlotMachine.Instance.objGameMain.SetActive(true);
        SlotMachine.Instance.reset();
    }
}
