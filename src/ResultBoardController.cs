using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

// A table whose end of hand, for now, only settles: each seat's result, the new balances and
// chips, then after a pause a seated player goes back to waiting. The Sâm and Poker boards use it
// until their own issues give them their game.
public class ResultBoardController : BaseBoardController
{
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[])operation_response[1];
        long[] balances = (long[])operation_response[2];
        long[] result_balances = (long[])operation_response[3];
        long[] chips = (long[])operation_response[4];
        for (int i = 0; i < rank_in_boards.Length; i++)
            getPlayerByIndex(i).setResult(rank_in_boards[i], result_balances[i]);
        setPlayerBalances(balances, chips);
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(5);
        if (!viewing)
            onWait();
    }
}
