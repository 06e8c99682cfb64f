/*
 * Hosts and joins small multiplayer matches over the legacy Unity networking and master server. A
 * host registers with a comment that marks it open and/or carries an invite id, then waits until
 * every slot has a joined nickname. It then sends each client its own rewritten copy of the game
 * mode, serialized with a shared shuffle seed, and starts locally. Clients locate hosts by polling
 * the master server list, either for an open server, a matching name or a Facebook-based id.
 * During play, card flips, highlights, removals and cheat reports travel as RPCs. A barrier built
 * on serverSyncReceive lets the server release all peers together. Static entry points work
 * through the instance stored in Awake, and endingGame silences disconnect callbacks during a
 * deliberate shutdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Facebook;

public class OnlineGame : MonoBehaviour {
    /// <summary>
    /// Used as the master server game type for both registration and lookup, so hosts and clients
    /// must use the same string.
    /// </summary>
    private const string GAMENAME = "CardMatch 3D v1.2";

    public MenuItems menuItems;
    public GameManager gameManager;

    private static OnlineGame thisobj;

    #region Server Only Vars

    private GameMode serverGameMode;
    // For server use only
    private Dictionary<NetworkPlayer, string> networkNames;
    /// <summary>
    /// Built in StartGame with one entry per player slot, in slot order; local slots hold the
    /// server's own player. It stays null in the lobby, which OnPlayerDisconnected uses to tell a
    /// lobby leave from an in-game leave.
    /// </summary>
    private List<NetworkPlayer> networkPlayers;
    /// <summary>
    /// Peers that have reached the current sync barrier, including the server itself.
    /// </summary>
    private List<NetworkPlayer> serverSyncReceive;

    #endregion

    #region Client/Server Vars

    public static bool ServerSync;
    public static bool ServerSyncSent { get; private set; }
    public static bool endingGame;

    #endregion

    #region Facebook

    private string fbServerName;
    private bool fbOpen;
    private GameMode fbGameMode;

    #endregion

    #region Setup

    void Awake() {
        thisobj = this; // Set singleton
        // Set network view properties
        gameObject.AddComponent<NetworkView>();
        networkView.stateSynchronization = NetworkStateSynchronization.Off;
        networkView.observed = transform;
    }
    #endregion

    #region Start/Stop Game Functions

    /// <summary>
    /// Stops the network game (whether server or client)
    /// </summary>
    public static void EndGame() {
        // Set before disconnecting so the disconnect callbacks that follow return early.
        endingGame = true;
        thisobj.StopAllCoroutines();
        thisobj.networkPlayers = null;
        thisobj.networkNames = null;
        // Read before Disconnect, after which the server flag no longer holds.
        bool isServer = Network.isServer; // Store isServer value
        // Doesn't do anything but clears the players list
        Network.Disconnect();
        // If is server then unregister
        if (isServer) MasterServer.UnregisterHost();
    }
    #endregion

    #region Waiting GUI Updates

    private static void OnlineMessage(string message) {
        thisobj.menuItems.SetMessage("ONLINE_GAME_MESSAGE", message);
    }

    private static void OnlineDetail(string detail) {
        thisobj.menuItems.SetMessage("ONLINE_GAME_DETAIL", detail);
    }

    private static string MsgWaitingPlayers(int players) {
        // MsgWaitingPlayers(1) gives "Waiting for 1 player...", and 3 gives "Waiting for 3
        // players...".
        return "Waiting for " + (players == 1 ? "1 player" : players + " players") + "...";
    }
    #endregion
    #region Facebook Network Functions

    public static void StartFacebookGame(GameMode gameMode, string serverName, bool open) {
        thisobj.fbGameMode = gameMode;
        thisobj.fbOpen = open;
        thisobj.fbServerName = serverName;
        thisobj.menuItems.LoadMenu("Empty");
        OnlineMessage("Selecting Players...");
        OnlineDetail(string.Empty);
        // The settings are stored first because the invite dialog answers asynchronously through
        // FriendsSelected. Recipients are capped at the mode's network player count.
        FB.AppRequest(
            message: "Play CardMatch 3D with me!",
            to: null,
            filters: string.Empty,
            excludeIds: null,
            maxRecipients: gameMode.NetworkPlayers,
            data: "{}",
            title: "Select friends to invite to a CardMatch 3D server",
            callback: thisobj.FriendsSelected
        );
    }

    private void FriendsSelected(FBResult result) {
        // An empty result is treated as a cancelled dialog and returns to the online menu.
        if (string.IsNullOrEmpty(result.Text)) {
            thisobj.menuItems.LoadMenu("Play Online");
            return;
        }
        thisobj.menuItems.LoadMenu("Online Game Message");
        // Puts "FB" plus the host's user id into the host comment; invited friends search for that
        // same string through JoinFacebookGame.
        StartNetworkGame(fbGameMode, fbServerName, fbOpen, "FB" + FB.UserId);
    }

    public static void JoinFacebookGame(string id, string name) {
        endingGame = false;
        thisobj.menuItems.LoadMenu("Online Game Message");
        thisobj.StartCoroutine(thisobj.FindNetworkGame(null, "FB" + id));
        Debug.Log("Joining Facebook Game ID: " + id);
    }

    #endregion

    #region Server Functions

    public static void StartNetworkGame(GameMode gameMode, string serverName, bool open, string gameid = "") {
        endingGame = false;
        thisobj.serverGameMode = gameMode;
        OnlineMessage("Initializing server...");
        OnlineDetail(thisobj.GenServerDetail());
        thisobj.networkNames = new Dictionary<NetworkPlayer, string>();
        thisobj.serverSyncReceive = new List<NetworkPlayer>();
        ServerSync = ServerSyncSent = false;
        Network.InitializeSecurity();
        // Uses the mode's network player count as the connection limit and port 25000. NAT
        // traversal is requested only without a public address.
        Network.InitializeServer(gameMode.NetworkPlayers, 25000, !Network.HavePublicAddress());
        // Falls back to a random number from 0 to 32766, since the integer Random.Range excludes
        // the upper bound.
        if (serverName == null || serverName == string.Empty) serverName = UnityEngine.Random.Range(0, Int16.MaxValue).ToString();
        // The comment is "OPEN" followed by the id. For example, an open Facebook host gives
        // "OPENFB123" and a closed plain host gives an empty string; clients match with Contains.
        MasterServer.RegisterHost(GAMENAME, serverName, (open ? "OPEN" : string.Empty) + gameid);
        thisobj.StartCoroutine(thisobj.WaitForPlayers());
    }

    public static void JoinNetworkGame(HostData server) {
        NetworkConnectionError err = Network.Connect(server);
        if (err != NetworkConnectionError.NoError) {
            thisobj.OnFailedToConnect(err);
            return;
        }
        OnlineMessage("Waiting for players...");
    }
    #endregion
    #region Client Functions

    public static void JoinNetworkGame(string name = null) {
        endingGame = false;
        thisobj.StartCoroutine(thisobj.FindNetworkGame(name));
    }

    private IEnumerator FindNetworkGame(string name, string gameid = null) {
        HostData connectTo = null;
        if (gameid == null) {
            OnlineMessage("Searching for server...");
            OnlineDetail(string.Empty);
        }
        else {
            OnlineMessage("Connecting to game...");
            OnlineDetail(string.Empty);
        }
        // Starting at zero makes the first frame request a host list at once; after that the list
        // is refreshed every 5 s.
        float requestTimeout = 0f;
        int attempts = 0;
        do {
            requestTimeout -= Time.deltaTime;
            if (requestTimeout <= 0f) {
                MasterServer.ClearHostList();
                MasterServer.RequestHostList(GAMENAME);
                requestTimeout = 5f;
                // attempts++ yields the old value, so case 3 fires on the fourth request, about 15
                // s in, and only shows a hint; the search keeps going.
                switch (attempts++) {
                    case 3:
                        if (gameid == null) OnlineDetail("It seems like no-one's running open server now. Why don't you try starting one instead and inviting some of your friends? :)");
                        else OnlineDetail("Oops, it seems like we can't reach your friend's game. They aren't probably playing right now, or their server is filled. Ask them to invite you again or invite them instead!");
                        break;
                }
            }
            HostData[] hostData = MasterServer.PollHostList();
            if (hostData.Length > 0) {
                List<HostData> available = new List<HostData>();
                foreach (HostData server in hostData) {
                    if (gameid == null) {
                        // random join of an open server, or join by name
                        if (name == null && server.comment.Contains("OPEN") || name != null && name.ToLower() == server.gameName.ToLower()) {
                            available.Add(server);
                        }
                    }
                    else if (server.comment.Contains(gameid)) {
                        available.Add(server);
                    }
                }
                // Picks one match at random, and the loop ends once one is found.
                if (available.Count > 0) connectTo = available[UnityEngine.Random.Range(0, available.Count)];
            }
            yield return new WaitForEndOfFrame();
        } while (connectTo == null);
        OnlineMessage("Connecting...");
        if (connectTo != null) JoinNetworkGame(connectTo);
    }

    private IEnumerator WaitForPlayers() {
        int remainingPlayers = 0;
        do {
            // For example, with 3 allowed connections and 1 nickname received, 2 players are still
            // awaited.
            remainingPlayers = Network.maxConnections - networkNames.Count;
            OnlineMessage(MsgWaitingPlayers(remainingPlayers));
            yield return new WaitForEndOfFrame();
        } while (remainingPlayers > 0);
        OnlineMessage("Get Ready...");
        SoundEffect.PlayPowerUp(1.2f);
        networkView.RPC("RemoteReady", RPCMode.Others);
        yield return new WaitForSeconds(5f);
        StartGame();
    }

    private void StartGame() {
        OnlineMessage("Starting Game...");
        networkPlayers = new List<NetworkPlayer>();
        List<PlayerMode> unusedPlayers = new List<PlayerMode>();
        int count = 0;
        // Network slots beyond the actual connection count are dropped; 3 network slots with 2
        // connections lose the third. They are removed after the loop because removing during
        // foreach would throw.
        foreach (PlayerMode player in serverGameMode.Players) {
            if (player.network) {
                if (++count > Network.connections.Length) {
                    unusedPlayers.Add(player);
                }
            }
        }
        foreach (PlayerMode player in unusedPlayers) {
            serverGameMode.Players.Remove(player);
        }
        // Create shuffle seed
        int seed = (int)DateTime.Now.ToBinary();
        int c = 0;
        // Network slots take connections in order, and local and AI slots map to the server's own
        // player.
        for (int i = 0; i < serverGameMode.Players.Count; i++) {
            PlayerMode player = serverGameMode.Players[i];
            if (player.network) {
                networkPlayers.Add(Network.connections[c]);
                NetworkPlayer netp = Network.connections[c++];
                // "NONAME" is 6 characters, so the default name keeps only the first 2 characters
                // of the guid. A non-empty nickname replaces it.
                player.name = ("NONAME" + netp.guid).Substring(0, 8);
                if (networkNames.ContainsKey(netp) && networkNames[netp] != string.Empty) {
                    player.name = networkNames[netp];
                }
            }
            else {
                networkPlayers.Add(Network.player);
            }
        }
        c = 0;
        foreach (NetworkPlayer player in Network.connections) {
            // Both this loop and the one above walk the connections in order, so the client index
            // c matches the network slot assigned to that connection.
            networkView.RPC("InitGame", player, EncodeGameMode(ClientGameMode(serverGameMode, c++), seed));
        }
        menuItems.StartGame(serverGameMode, seed);
    }

    public void SendFlipCard(int x, int y) {
        networkView.RPC("RemoteFlipCard", RPCMode.Others, x, y);
    }

    public void SendHighlightCard(int x, int y) {
        networkView.RPC("RemoteHighlightCard", RPCMode.Others, x, y);
    }

    #region Remote Actions
    // CLIENT: Update server detail
    [RPC]
    private void RemoteServerDetail(string detail) {
        OnlineDetail(detail);
    }

    // CLIENT: GO!
    [RPC]
    private void RemoteReady() {
        OnlineMessage("Get Ready...");
        SoundEffect.PlayPowerUp(1.2f);
    }

    // Server/Client: Update card highlight
    [RPC]
    private void RemoteHighlightCard(int x, int y) {
        gameManager.SelectCard(x, y);
    }
    #endregion

    #endregion

    #region Sync Game Start

    public void SendServerSync() {
        // ServerSyncSent blocks repeat sends until RemoteServerSynced clears it. A client notifies
        // the server, while the server records itself directly.
        if (ServerSyncSent) return;
        ServerSyncSent = true;
        if (Network.isClient) {
            networkView.RPC("RemoteServerSync", RPCMode.Server);
        }
        else {
            serverSyncReceive.Add(Network.player);
            UpdateServerSync();
        }
    }

    public void SendServerSynced() {
        // RPCMode.All includes the server, so it also sets its own flags.
        networkView.RPC("RemoteServerSynced", RPCMode.All);
    }

    [RPC]
    public void RemoteServerSync(NetworkMessageInfo info) {
        if (Network.isClient) return;
        serverSyncReceive.Add(info.sender);
        UpdateServerSync();
    }

    [RPC]
    public void RemoteServerSynced() {
        ServerSync = true;
        ServerSyncSent = false;
    }

    /// <summary>
    /// Releases the barrier only when every connection and the server itself are recorded.
    /// OnPlayerDisconnected also calls this, so a peer that leaves cannot stall the others.
    /// </summary>
    private void UpdateServerSync() {
        bool everybody = true;
        foreach (NetworkPlayer player in Network.connections) {
            if (!serverSyncReceive.Contains(player)) {
                everybody = false;
                break;
            }
        }
        if (!serverSyncReceive.Contains(Network.player)) everybody = false;
        if (!everybody) return;
        serverSyncReceive.Clear();
        SendServerSynced();
    }

    #endregion

    #region Game Mode Serialize
    // Client-server mode modification
    private GameMode ClientGameMode(GameMode source, int playerindex) {
        GameMode target = new GameMode(source);
        int i = 0;
        for (int j = 0; j < target.Players.Count; j++) {
            PlayerMode player = target.Players[j];

            if (player.network) {
                if (playerindex == i) {
                    player.network = false;
                    player.ai = null;
                }
                i++;
            }
            else {
                player.ai = null;
                player.network = true;
            }
        }
        return target;
    }

    // Client-Server: Game Mode (De)serialization
    private string EncodeGameMode(GameMode gameMode, int seed) {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(seed.ToString());
        builder.AppendLine(gameMode.CardsInPair.ToString());
        builder.AppendLine(gameMode.TotalPairs.ToString());
        builder.AppendLine(gameMode.SecondsToMove.ToString());
        builder.AppendLine(gameMode.ContinueAfterSuccess.ToString());
        builder.AppendLine(gameMode.MixedCardsInPair.ToString());
        builder.AppendLine(gameMode.PowerDowns.ToString());
        builder.AppendLine(gameMode.PowerUps.ToString());
        foreach (PlayerMode player in gameMode.Players) {
            builder.AppendLine(player.name.Replace(";", ":").Replace("<PLAYEREND>", "-")); // Remove ; and playerend tag from name
            builder.AppendLine(player.network.ToString());
        }
        builder.AppendLine("<PLAYEREND>");
        // AppendLine ends lines with Environment.NewLine, so every line ends in ';'. The trailing
        // one leaves an empty last element when the string is split.
        return builder.ToString().Replace(System.Environment.NewLine, ";");
    }

    /// <summary>
    /// Reads fields back in the encoding order, then name/network pairs until the terminator. For
    /// example, "42;2;8;10;True;False;True;True;Bob;False;&lt;PLAYEREND&gt;;" yields seed 42 and
    /// one player.
    /// </summary>
    private int DecodeGameMode(string encoded, out GameMode gameMode) {
        string[] data = encoded.Split(new string[] { ";" }, StringSplitOptions.None);
        int i = 0;
        int seed = int.Parse(data[i++]);
        gameMode = new GameMode();
        gameMode.CardsInPair = int.Parse(data[i++]);
        gameMode.TotalPairs = int.Parse(data[i++]);
        gameMode.SecondsToMove = int.Parse(data[i++]);
        gameMode.ContinueAfterSuccess = bool.Parse(data[i++]);
        gameMode.MixedCardsInPair = bool.Parse(data[i++]);
        gameMode.PowerDowns = bool.Parse(data[i++]);
        gameMode.PowerUps = bool.Parse(data[i++]);
        while (data[i] != "<PLAYEREND>") {
            PlayerMode player = new PlayerMode();
            player.name = data[i++];
            player.network = bool.Parse(data[i++]);
            gameMode.Players.Add(player);
        }
        return seed;
    }
    #endregion

    #region Remote Actions
    // SERVER: Player joined
    [RPC]
    private void PlayerJoin(string nick, NetworkMessageInfo info) {
        networkNames.Add(info.sender, nick.Trim());
        // Every peer, lobby clients included, gets refreshed server info after each join.
        networkView.RPC("RemoteServerDetail", RPCMode.All, GenServerDetail());
    }
    // Server/Client: Flip card action
    [RPC]
    private void RemoteFlipCard(int x, int y) {
        gameManager.FlipCard(x, y);
    }


    // CLIENT: Server has initialized game
    [RPC]
    private void InitGame(string initData) {
        OnlineMessage("Starting game...");
        GameMode gameMode;
        int seed = DecodeGameMode(initData, out gameMode);
        menuItems.StartGame(gameMode, seed);
    }
    #endregion

    #region Cheating 
    // Request the other players to start the cheater dialog
    [RPC]
    private void RemoteCheat(int playerId) {
        Cheat(playerId, false);
    }

    /// <summary>
    /// source is true on the reporting peer, which forwards to the others; remote peers run the
    /// local cheater report.
    /// </summary>
    public void Cheat(int playerId, bool source) {
        if (!source) gameManager.CheaterReport(playerId);
        else networkView.RPC("RemoteCheat", RPCMode.Others, playerId);
    }
    #endregion

    #region Server Callbacks
    private void OnConnectedToServer() {
        // Sending the saved nickname is what counts this client as joined in WaitForPlayers.
        if (Network.isClient) networkView.RPC("PlayerJoin", RPCMode.Server, MenuItems.ReadStr("NICKNAME", string.Empty));
    }

    private void OnDisconnectedFromServer() {
        if (endingGame) return;
        if (!Network.isClient) return;
        menuItems.SetMessage("DISCONNECT_REASON", "Server connection lost");
        gameManager.ForceEndGame("Disconnected");
    }

    private void OnFailedToConnect(NetworkConnectionError error) {
        OnlineMessage("Connection failed");
        OnlineDetail(error.ToString());
    }

    private void OnPlayerConnected(NetworkPlayer player) {
    }

    private string GenServerDetail() {
        StringBuilder builder = new StringBuilder();

        // Colors:
        // inactive(gray): 0xbbbbbb [bbbb]
        // labels(cyan)  : 0x88ff88 [cyan]
        // headers(red)  : 0xff5555 [red1]
        // text (white)  : 0xffffff [whit]
        builder.AppendLine("^cF55FServer Info"); // red1
        
        builder.Append("^cFF0FServer Name: "); // cyan
        builder.Append("^cFFFF"); // white
        // Name and privacy come from saved settings, not from serverGameMode.
        builder.AppendLine(MenuItems.ReadStr("SERVER_NAME", "N/A") + " (" + (MenuItems.ReadVar("PRIVATE_SERVER", 0) == 0 ? "Public)" : "Private)"));

        builder.Append("^cFF0FCard Pairs: "); // cyan
        builder.Append("^cFFFF"); // white
        builder.AppendLine(serverGameMode.TotalPairs.ToString());

        builder.Append("^cFF0FCards in pair: "); // cyan
        builder.Append("^cFFFF"); // white
        StringBuilder cardsInPair = new StringBuilder();
        foreach (int cards in serverGameMode.CalcCardCounts()) {
            cardsInPair.Append(cards + ",");
        }
        // Drops the trailing comma from the list, so counts 2 and 3 show as "2,3".
        cardsInPair.Remove(cardsInPair.Length - 1, 1);
        builder.AppendLine(cardsInPair.ToString());

        builder.Append("^cFF0FTotal cards: "); // cyan
        builder.Append("^cFFFF"); // white
        builder.AppendLine(serverGameMode.TotalCards.ToString());

        builder.AppendLine();
        builder.Append("^cFF0FPower-Ups/Downs: "); // cyan
        builder.Append("^cFFFF"); // white
        builder.AppendLine(serverGameMode.PowerUps ? "Yes" : "No");

        builder.Append("^cFF0FTime limit: "); // cyan
        builder.Append("^cFFFF"); // white
        if (serverGameMode.TimeLimitEnabled) builder.AppendLine(serverGameMode.SecondsToMove + " seconds");
        else builder.AppendLine("Disabled");

        int cpu = 0;
        foreach(PlayerMode pmode in serverGameMode.Players) if (pmode.ai != null) cpu++;

        builder.Append("^cFF0FMax players: "); // cyan
        builder.Append("^cFFFF"); // white
        builder.Append(serverGameMode.Players.Count.ToString());
        if (cpu > 0) builder.Append(" (" + cpu + " CPU)");
        builder.AppendLine();

        builder.Append("^cFF0FConnected:"); // cyan
        builder.Append("^cFFFF "); // white
        // Each joined nickname is followed by ", ", then the first local human player, the host,
        // ends the list.
        if (networkNames != null) foreach (KeyValuePair<NetworkPlayer, string> name in networkNames) builder.Append(name.Value + ", ");
        foreach (PlayerMode player in serverGameMode.Players) {
            if (!player.network && player.ai == null) {
                builder.Append(player.name);
                break;
            }
        }

        return builder.ToString();
    }

    private void OnPlayerDisconnected(NetworkPlayer player) {
        if (endingGame) return;
        if (networkPlayers != null) {
            // In-game, the connection is turned into its slot index, removed here and on every
            // client. In the lobby, only its name is dropped, which frees the slot for
            // WaitForPlayers.
            int index = networkPlayers.IndexOf(player);
            gameManager.RemovePlayer(index);
            networkView.RPC("RemoteRemovePlayer", RPCMode.Others, index);
            UpdateServerSync();
        }
        else if (networkNames != null) networkNames.Remove(player);
        networkView.RPC("RemoteServerDetail", RPCMode.All, GenServerDetail());
        return;
    }
    #endregion
    #region Client Callbacks
    [RPC]
    private void RemoteRemovePlayer(int player) {
        gameManager.RemovePlayer(player);
    }
    #endregion
}
