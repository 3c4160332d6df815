using System.Collections.Generic;
using MLAPI;
using MLAPI.Messaging;
using MLAPI.Connection;
using UnityEngine;
using UnityEngine.SceneManagement;

//This class will control the core game, starting with a main menu.
//Has to extend NetworkedBehavior to send messages across the network.
public class MainController : NetworkedBehaviour
{
    //List of all levels to load for the demo
    public string[] levelList = new string[] { "Level2", "Level1" };

    //The index of the current level.
    [HideInInspector]
    public int currentLevelIndex = -1;

    //The distance between two players to trigger victory condition.
    public float victoryDistance = 1.0f;

    //Whether there is a switching to the next level in processing or not.
    private bool switchingLevel = false;

    /// <summary>
    /// When false, players can move and buttons work without waiting for everyone's ready flag.
    /// </summary>
    public bool waitAllPlayers = true;

    /// <summary>
    /// Singleton instance of this controller.
    /// </summary>
    [HideInInspector]
    public static MainController _singleton;

    private bool levelStarted = false;
    private bool allPlayersReady = false;

    private PlayerMovement[] players;

    /// <summary>
    /// Buttons stay inert until all players report ready, unless waiting is turned off.
    /// </summary>
    public bool CanActivateButtons
    {
        get { return allPlayersReady || !waitAllPlayers; }
    }

    /// <summary>
    /// Uses an existing controller first and creates a new one only if the scene has none.
    /// </summary>
    public static MainController Singleton
    {
        get
        {
            if (_singleton == null)
            {
                _singleton = FindObjectOfType<MainController>();
            }
            if (_singleton == null)
            {
                _singleton = new GameObject("MainController").AddComponent<MainController>();
            }
            return _singleton;
        }
    }

    // Start is called before the first frame update.
    void Start()
    {
        //The main menu is loaded as an additive scene.
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Methods to use in the UI when you want to start the first real level.
    /// </summary>
    public void StartGame()
    {
        // Scenes load additively, so this controller's scene stays loaded across levels.
        SceneManager.LoadScene("Hud", LoadSceneMode.Additive);

        currentLevelIndex = 0;
        SceneManager.LoadScene(levelList[currentLevelIndex], LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("MainMenu");
    }

    [ServerRPC]
    private void AssignPlayers()
    {
        levelStarted = true;
        switchingLevel = false;
        Debug.Log("AssignPlayers");

        // Sized for two players; each role equals the client's index in the connected list.
        players  = new PlayerMovement[2];
        NetworkingManager nm = NetworkingManager.Singleton;
        for (int i = 0; i < nm.ConnectedClientsList.Count; i++)
        {
            PlayerMovement pm = nm.ConnectedClientsList[i].PlayerObject.GetComponent<PlayerMovement>();
            pm.role.Value = i;
            players[i] = pm;
        }
        // Readiness is checked again in Update once players have set their ready flags.
        allPlayersReady = false;
    }

    [ServerRPC]
    private void UnassignPlayers()
    {
        Debug.Log("UnassignPlayers");
        foreach (NetworkedClient nc in NetworkingManager.Singleton.ConnectedClientsList)
        {
            // A role of -1 makes each local player run StopLevel and show the victory screen.
            nc.PlayerObject.GetComponent<PlayerMovement>().role.Value = -1;
        }
        players = null;
        levelStarted = false;
    }

    [ServerRPC]
    private void BroadcastShowVictory()
    {
        NetworkingManager nm = NetworkingManager.Singleton;
        for (int i = 0; i < nm.ConnectedClientsList.Count; i++)
        {
            PlayerMovement pm = nm.ConnectedClientsList[i].PlayerObject.GetComponent<PlayerMovement>();
            pm.victory.Value = true;
        }
    }

    public void Disconnect()
    {
        switchingLevel = false;
        InvokeServerRpc(UnassignPlayers);

        NetworkingManager nm = NetworkingManager.Singleton;
        if (nm.IsHost)
            nm.StopHost();
        else if (nm.IsClient)
            nm.StopClient();
        else if (nm.IsServer)
            nm.StopServer();

        SceneManager.UnloadSceneAsync("Hud");
        if (currentLevelIndex >= 0 && currentLevelIndex < levelList.Length)
            SceneManager.UnloadSceneAsync(levelList[currentLevelIndex]);
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Additive);
    }

    /// <summary>
    /// This method determines if a switch has to occur and, if so, loads the next scene to run.
    /// </summary>
    public void GoToNextLevel()
    {
        allPlayersReady = false;
        // Called directly because Update, the only caller shown, runs it only on the host.
        UnassignPlayers();

        switchingLevel = true;

        currentLevelIndex++;
        Debug.Log("GoToNextLevel " + currentLevelIndex);
        // Past the last level the session ends instead of loading; stepping the index back lets
        // Disconnect unload the current scene.
        if (currentLevelIndex >= levelList.Length)
        {
            currentLevelIndex--;
            Disconnect();
            return;
        }
        // Waits one second before telling every client to switch scenes.
        Invoke("GoToNextLevel2", 1.0f);
    }

    public void GoToNextLevel2()
    {
        InvokeClientRpcOnEveryone(SwitchSceneClient, currentLevelIndex);
    }

    [ClientRPC]
    private void SwitchSceneClient(int index)
    {
        currentLevelIndex = index;

        // The index is at least 1 here, since GoToNextLevel increments it from 0; the next level
        // loads only after this unload completes.
        AsyncOperation a = SceneManager.UnloadSceneAsync(levelList[currentLevelIndex - 1]);
        a.completed += OnPreviousLevelUnloaded;
    }

    private void OnPreviousLevelUnloaded(AsyncOperation obj)
    {
        AsyncOperation a = SceneManager.LoadSceneAsync(levelList[currentLevelIndex], LoadSceneMode.Additive);
        a.completed += OnLevelLoaded;
    }

    //Occurs when the level finished to load.
    private void OnLevelLoaded(AsyncOperation obj)
    {
        // Roles are assigned two seconds after the level finishes loading.
        Invoke("OnLevelLoaded2", 2.0f);
    }

    private void OnLevelLoaded2()
    {
        AssignPlayers();
        FindObjectOfType<HudController>().ShowNothing();

        // Non-host peers delete the level's doors and switches under Logic.
        if (!NetworkingManager.Singleton.IsHost)
        {
            GameObject go = GameObject.Find("Logic");
            Door[] d = go.GetComponentsInChildren<Door>();
            foreach (Door dd in d)
            {
                Destroy(dd.gameObject);
            }
            GroundSwitchButton[] gsb = go.GetComponentsInChildren<GroundSwitchButton>();
            foreach (GroundSwitchButton gb in gsb)
            {
                Destroy(gb.gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Game flow runs only on the host.
        if (!IsHost)
            return;

        if (!levelStarted)
        {
            // Holds off reassigning while a level change is pending; AssignPlayers clears the
            // flag.
            if (switchingLevel)
                return;
            if (NetworkingManager.Singleton.ConnectedClientsList.Count >= 2)
            {
                InvokeServerRpc(AssignPlayers);
            }
            return;
        }


        // Victory is not checked until every player's ready flag is true.
        if (!allPlayersReady)
        {
            allPlayersReady = true;
            foreach (PlayerMovement pm in players)
            {
                allPlayersReady = allPlayersReady && pm.ready.Value;
            }
            return;
        }

        if (players[0] == null || players[1] == null)
            return;

        // After a win, GoToNextLevel clears levelStarted and sets switchingLevel, so this fires
        // once per level.
        if (Vector3.Distance(players[0].transform.position, players[1].transform.position) < victoryDistance)
        {
            Debug.Log("Victory detected");
            BroadcastShowVictory();
            GoToNextLevel();
        }
    }
}
