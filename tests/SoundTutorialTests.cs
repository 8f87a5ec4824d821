using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Sounds and the mini games' first-open tutorial: I am An (7).
public class SoundTutorialTests
{
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [2], 2: [""tlmn""], 3: [""Tiến lên""], 4: [""TL""], 5: [4], 6: [true], 7: [1]}";
    // I sit by Binh (8), Chi (9) joins and is ready, the round is dealt, sorted, I lead, Binh passes, Chi wins and I pay.
    const string Round = @"reply 203 {1: 2, 2: [11L], 3: [""B""], 4: [1000L], 5: [4], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: 0, 4: 1000L, 12: 2, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [2,2], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 21: 0}
wait 0.2
reply 207 {1: 9, 2: ""chi"", 15: ""Chi"", 3: 30000L, 4: 2, 5: 2, 6: 0, 7: 0, 8: ""2021"", 9: """", 10: ""android"", 11: ""DN"", 12: 1, 13: 0L, 40: 30000L, 41: 0L, 42: [8,7,9]}
reply 208 {1: 9, 2: true}
reply 215 {}
reply 210 {1: 1, 3: [51, 0, 4, 8, 12, 1, 20, 21, 30, 33, 40, 45, 48]}
wait 5
call GameController/TlmnBoardController onSortCardClick
reply 210 {1: 2, 2: 7, 3: 20}
click GameController/TlmnBoardController/ListCardsArea/CardItem#2
reply 210 {1: 6}
reply 210 {1: 7, 2: 9, 3: 0, 4: false}
reply 210 {1: 9, 2: [[3, 7], [51, 0, 1, 20, 21, 30, 33, 40, 45, 48], []], 3: [], 4: [false, false, true], 5: [0, 1, 0]}
reply 216 {1: [1, 2, 0], 2: [24000L, 45000L, 31000L], 3: [-1000L, -5000L, 6000L], 4: [0L, 0L, 0L]}
wait 1";
    const string SoundOff = @"call GameController/PopupSettings show
click GameController/PopupSettings/SoundCb
call GameController/PopupSettings onCloseClick";

    static void Start()
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login);
    }

    /// <summary>
    /// Three cases: sound left on; sound switched off in the same session; sound switched off and
    /// then the scene reloaded, which checks that the setting survives a reload through
    /// PlayerPrefs.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(true, true)]
    public void ATlmnRoundPlaysItsSoundsUnlessTheSettingsSwitchTurnedThemOff(bool off, bool reload)
    {
        Start();
        if (off)
        {
            // The settings popup's tutorial pages are the social popups' scene data.
            GameObject pages = GameController.Instance.PopupSettings.Tutorial.Grid.gameObject;
            // Guarded so that the component is added only when the grid does not already carry
            // one.
            if (pages.GetComponent<UICenterOnChild>() == null)
                pages.AddComponent<UICenterOnChild>();
            Scene.Run(SoundOff);
            // GetInt's default of 1 reads an unset key as on, so reading 0 proves the click wrote
            // the off value.
            Assert.Equal(0, PlayerPrefs.GetInt("@Sound", 1));
        }
        if (reload)
        {
            // PlayerPrefs are not cleared here, so after the reload the round can only stay silent
            // if the stored 0 is read back.
            MainScene.Load();
            Scene.Run(Login);
        }
        Scene.Run(Round);
        // Listed in order of first play, because Distinct keeps first occurrences and Assert.Equal
        // compares the sequences in order.
        string[] all = { "JoinBoard", "Ready", "StartGame", "DealCard", "SortCard", "ClickCard", "SkipTurn", "Lose", "CoinFalling" };
        // When sound is off, the expected list is empty, so not a single clip may have been
        // played.
        Assert.Equal(off ? new string[0] : all, SoundController.Instance.Source.Played.Select(c => c.name).Distinct());
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The first op lists the available mini games and the rest joins MiniPoker. Later tests reuse
    /// only the part after the first newline, to rejoin without sending the list again.
    /// </summary>
    const string MiniPoker = "op 101 {103: 201, 1: [[12, \"MiniPoker\", \"True\", \"4\"]]}\ncall MiniGameManager JoinGameRequest MINI_POKER\nop 101 {102: 12, 103: 450, 1: 2, 2: 1500000L, 3: 77L}\nwait 2.5";

    /// <summary>
    /// Returns the active flags of each tutorial page followed by CancelTut. In these tests that
    /// gives three entries: two pages, then the cancel button. With no argument, MiniPoker's
    /// tutorial is used.
    /// </summary>
    static bool[] Shown(LinearTutorial tutorial = null)
    {
        tutorial = tutorial ?? MiniPokerManager.Instance.tutorial;
        return tutorial.Tutorials.Append(tutorial.CancelTut).Select(o => o.activeSelf).ToArray();
    }

    [Fact]
    public void AMiniGameTutorialPlaysAtTheFirstJoinOfEachUserOnlyAndCancelStopsIt()
    {
        Start();
        Scene.Run(MiniPoker);
        Assert.Equal(new[] { true, false, true }, Shown());
        // Added to the script's 2.5 seconds, this gives 8 seconds after the join, by which point
        // the first page has given way to the second.
        Scene.Run("wait 5.5");
        Assert.Equal(new[] { false, true, true }, Shown());
        Scene.Run("click tutorial/CancelTut\nwait 6");
        Assert.Equal(new[] { false, false, false }, Shown());
        // After the cancel, the counter for user 7 records one MINI_POKER showing.
        Assert.Equal(@"{""7"":{""MINI_POKER"":1}}", PlayerPrefs.GetString("@TutCount"));
        // The next opening shows nothing; Binh (8) on this device still sees it.
        Scene.Run("call MiniPoker(Clone) btCloseMiniPoker\n" + MiniPoker.Substring(MiniPoker.IndexOf('\n') + 1));
        // Two sent ops with tag 101 and key 103 equal to 200, one for each join run so far.
        Assert.Equal(2, GameServerStandIn.Sent.Count(op => op.Key == 101 && (int)op.Value[103] == 200));
        Assert.Equal(new[] { false, false, false }, Shown());
        MainScene.Load();
        // Only the user id and login name change, and PlayerPrefs are kept, so the counter stored
        // under 7 must not hide the tutorial from user 8.
        Scene.Run(Login.Replace("1: 7, 2: \"an\"", "1: 8, 2: \"binh\"") + "\n" + MiniPoker);
        Assert.Equal(new[] { true, false, true }, Shown());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMiniGameClosedMidTutorialShowsNothingOfItWhenReopened()
    {
        const string UpDown = "call MiniGameManager JoinGameRequest UP_DOWN\nop 101 {102: 13, 103: 1, 1: json{\"codeRun\":\"joinGame\",\"ok\":true,\"moneyType\":2,\"prize\":\"500000\",\"card\":{\"cardNumber\":7,\"cardType\":1},\"session\":\"1234\",\"balance\":\"50000\",\"playing\":false}}";
        Start();
        // UpDown is joined, left to run its tutorial for 3 seconds, and then replaced by MiniPoker
        // before UpDown is joined again.
        Scene.Run("op 101 {103: 201, 1: [[13, \"UpDown\", \"True\", \"2\"], [12, \"MiniPoker\", \"True\", \"4\"]]}\n" + UpDown + "\nwait 3\n" + MiniPoker.Substring(MiniPoker.IndexOf('\n') + 1) + "\n" + UpDown);
        // The reopened UpDown must show neither page nor the cancel button.
        Assert.Equal(new[] { false, false, false }, Shown(MiniGameManager.Instance.UpDownObject.GetComponent<UpDownBoard>().Tutorial));
        Assert.Empty(Engine.Errors);
    }
}
