/*
 * Represents one game icon, set up from either a main-game record (CGame) or a mini-game (IGame).
 * Both init paths pick a background sprite from GameConfigs tables, grey it out when the game is
 * inactive and store a click callback. Selection is shown through alpha and a mark, and choosing a
 * main game writes its code to GameController.CurrentGameId. The static LastAction keeps the last
 * action clicked while logged out.
 */
using UnityEngine;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
public class GameItem : MonoBehaviour
{
    public static EndCallback LastAction = null;
    public UISprite BackGround;
    public UILabel GameName;
    public GameObject Mark;

    public GameCode Code;
    EndCallback ActionWhenClick;
    bool isMiniGame = false;
    bool isGameEnable = true;

    public void init(CGame game_data, GameCode code, EndCallback callback)
    {
        
        BackGround.spriteName = GameConfigs.GameItemMainBackgrounds[game_data.Id];
        isGameEnable = game_data.Active;
        if (!game_data.Active)
        {
            // Inactive games are tinted grey and partly transparent; the click callback is still
            // stored.
            BackGround.color = new Color32(150, 150, 150, 160);
        }
        Code = code;
        ActionWhenClick = callback;
        isMiniGame = false;
    }

    public void init(IGame game, EndCallback callback, bool miniIcon = false)
    {
       
        // The mini icon uses the in-board sprite and also sets the name label; otherwise GameName
        // is left as it is.
        if(miniIcon)
        {
            BackGround.spriteName = GameConfigs.GMiniInBoard[(GameCode)game.Code];
            GameName.text = GameConfigs.GMiniName[(GameCode)game.Code];
        }
        else
        {
            BackGround.spriteName = GameConfigs.GameItemMiniBackgrounds[(GameCode)game.Code];
        }
       
        isGameEnable = game.Enable;
        if (!game.Enable)
        {
            BackGround.color = new Color32(150, 150, 150, 160);
        }
        ActionWhenClick = callback;
        isMiniGame = true;
    }

    public void onMainGameChoose()
    {
        BackGround.alpha = 1;
        Mark.SetActive(true);
        GameController.CurrentGameId = Code;
    }

    /// <summary>
    /// blur true dims the background to half alpha and false restores full alpha; the mark is
    /// hidden in both cases.
    /// </summary>
    public void onInvisbleMark(bool blur)
    {
        if (blur)
        {
            BackGround.alpha = 0.5f;
        }
        else
        {
            BackGround.alpha = 1f;
        }
        Mark.SetActive(false);
    }

    void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
        // Checked after the callback has run, so LastAction records the clicked action only when
        // not logged in and is left unchanged otherwise.
        if(!GameController.IsLogin)
        {
            LastAction = ActionWhenClick;
        }
    }
}
