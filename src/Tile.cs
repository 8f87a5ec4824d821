using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using UnityEngine;

// One cell of a slot reel (the cellItemPrefab): shows a symbol and flashes when it is part of a
// winning line.
public class Tile : MonoBehaviour
{
    public UISprite sprSymbol;
    public GameObject Choice;

    public float height;
    public SlotMachine slotMachine;
    public Line lineScript;
    public int idx;

    public void SetTileType(int type)
    {
        sprSymbol.spriteName = ((TileType)type).ToString().ToLower();
    }

    // Marks the tile for duration seconds.
    public void ShowChoice(float duration)
    {
        Choice.SetActive(true);
        CancelInvoke("UnSetChoice");
        Invoke("UnSetChoice", duration);
    }

    public void UnSetChoice()
    {
        Choice.SetActive(false);
    }
}
