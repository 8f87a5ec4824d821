using UnityEngine;

// The main scene asset: the GameObjects, their components and the few inspector values that matter.
// The scene wiring (Engine.Wire) fills the panels and popups GameController references.
public static partial class MainScene
{
    public static void Load()
    {
        Engine.Reset();
        GameServerStandIn.Reset();
        Engine.SceneBuilder = Build;
        Build();
    }

    static void Build()
    {
        Engine.BeginScene();
        NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();
        network.ServerSelection = NetworkManager.SERVER_ADDRESS.LOCALHOST;
        new GameObject("NetworkController").AddComponent<NetworkController>();
        new GameObject("WelsaLinSdk").AddComponent<WelsaLinSdk>();
        new GameObject("MainApplication").AddComponent<MainApplication>();
        new GameObject("SoundController").AddComponent<SoundController>();
        GameObject keys = new GameObject("KeyBackAndroid");
        keys.AddComponent<KeyBackAndroid>();
        keys.AddComponent<IamOnlyOne>();
        new GameObject("MiniGameManager").AddComponent<MiniGameManager>();
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        Engine.Wire(game.gameObject);
        // The panels, popups and boards are saved hidden; GameController shows them.
        foreach (Transform child in game.transform)
            child.gameObject.SetActive(false);
        Prefabs();
        LobbyData(game);
        MoneyData(game);
        TableData(game);
        SoundData();
        DialogData(game);
        JackpotData(game);
        Engine.EndScene();
        MiniData();
        MiniPokerData();
        SlotData();
        TomCuaCaData();
    }

    // ResourceControllers' fields: the prefabs the game instantiates (assets: made once).
    static void Prefabs()
    {
        if (boardItem == null)
            boardItem = Prefab<BoardItem>("BoardItem");
        ResourceControllers.prefabBoardItem = boardItem;
    }

    static GameObject boardItem;

    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = Engine.CreatePrefab(name);
        prefab.AddComponent<T>();
        Engine.Wire(prefab);
        return prefab;
    }
}
