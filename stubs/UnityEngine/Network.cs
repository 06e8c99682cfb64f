// Plain stand-in for Unity 4's legacy networking: real TCP on 127.0.0.1 between processes, and the
// master server as a registry folder named by UNITY_MASTERSERVER_DIR (default: "unity-masterserver"
// under the temp folder), one file per hosting process.
// Sockets are read on background threads into a queue drained on the main thread at the start of every
// frame (Engine.BeforeUpdate), so messages and RPCs reach game code only during frames.
// On the wire a message is a count and that many strings (BinaryWriter); an RPC names its NetworkView
// by the hierarchy path of the view's GameObject, since every process builds the same scene.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
	public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }
	public enum NetworkConnectionError { NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18, ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2, IncorrectParameters = -3, EmptyConnectTarget = -4, InternalDirectConnectFailed = -5, NATTargetNotConnected = 69, NATTargetConnectionLost = 71, NATPunchthroughFailed = 73 }

	/// <summary>A peer, by the id the server gave it: the server is 0, clients 1, 2, ... in order of connection.</summary>
	public struct NetworkPlayer
	{
		internal int id;
		internal NetworkPlayer(int id) { this.id = id; }
		// Derived from the id, so every process gives the same player the same guid.
		public string guid { get { return unchecked((ulong)(id + 1) * 11400714819323198485UL).ToString(CultureInfo.InvariantCulture); } }
		public string ipAddress { get { return "127.0.0.1"; } }
		public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).id == id; }
		public override int GetHashCode() { return id; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
		public override string ToString() { return id.ToString(CultureInfo.InvariantCulture); }
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender { get; internal set; }
		public double timestamp { get; internal set; }
	}

	public class HostData
	{
		public string gameType, gameName, comment, guid;
		public string[] ip;
		public int port, connectedPlayers, playerLimit;
		public bool useNat, passwordProtected;
	}

	public class NetworkView : Behaviour
	{
		public NetworkStateSynchronization stateSynchronization;
		public Component observed;

		public void RPC(string name, RPCMode mode, params object[] args) {
			Network.SendRPC(this, name, mode == RPCMode.Server ? "S" : mode == RPCMode.Others || mode == RPCMode.OthersBuffered ? "O" : "A", args);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.SendRPC(this, name, target.ToString(), args); }
	}

	public static class Network
	{
		sealed class Peer { public TcpClient tcp; public NetworkPlayer player; }

		// Everything but the queue belongs to the main thread. Each start and each shutdown begins a new
		// session; queued events of an older session are dropped.
		static readonly ConcurrentQueue<KeyValuePair<int, Action>> inbox = new ConcurrentQueue<KeyValuePair<int, Action>>();
		static int session;
		static TcpListener listener;
		static Peer server;                                     // on a client: the connection to the server
		static readonly List<Peer> clients = new List<Peer>(); // on the server: in order of connection
		static NetworkPlayer self;
		static bool serverUp, clientUp;
		static int maxConns, nextId;
		internal static int listenPort;

		public static NetworkPlayer player { get { return self; } }
		public static NetworkPlayer[] connections { get { return clientUp ? new[] { server.player } : clients.ConvertAll(p => p.player).ToArray(); } }
		public static bool isServer { get { return serverUp; } }
		public static bool isClient { get { return clientUp; } }
		public static int maxConnections { get { return maxConns; } }
		public static void InitializeSecurity() { }
		public static bool HavePublicAddress() { return false; }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) {
			if (serverUp || server != null) return NetworkConnectionError.AlreadyConnectedToServer;
			TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
			try { l.Start(); }
			catch (SocketException) { return NetworkConnectionError.CreateSocketOrThreadFailure; }
			int s = Begin();
			listener = l;
			Network.listenPort = ((IPEndPoint)l.LocalEndpoint).Port;
			serverUp = true;
			maxConns = connections;
			nextId = 1;
			self = new NetworkPlayer(0);
			Run(() => {
				try { while (true) { TcpClient c = l.AcceptTcpClient(); Post(s, () => Accept(c)); } }
				catch (Exception) { } // the listener was stopped
			});
			Post(s, () => Host.Broadcast("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData hostData) {
			if (serverUp || server != null) return NetworkConnectionError.AlreadyConnectedToServer;
			if (hostData == null || hostData.ip == null || hostData.ip.Length == 0) return NetworkConnectionError.EmptyConnectTarget;
			string ip = hostData.ip[0];
			int port = hostData.port;
			int s = Begin();
			Peer p = server = new Peer { tcp = new TcpClient(), player = new NetworkPlayer(0) };
			Run(() => {
				string[] first = null;
				BinaryReader r = null;
				try {
					p.tcp.Connect(ip, port);
					p.tcp.NoDelay = true;
					r = new BinaryReader(p.tcp.GetStream());
					first = Read(r);
				}
				catch (Exception) { }
				if (first == null || first[0] != "welcome") {
					NetworkConnectionError e = first == null ? NetworkConnectionError.ConnectionFailed : NetworkConnectionError.TooManyConnectedPlayers;
					Post(s, () => { Shutdown(); Host.Broadcast("OnFailedToConnect", e); });
					return;
				}
				int id = int.Parse(first[1], CultureInfo.InvariantCulture);
				Post(s, () => { self = new NetworkPlayer(id); clientUp = true; Host.Broadcast("OnConnectedToServer"); });
				Listen(r, s, Execute, Disconnected);
			});
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() {
			if (serverUp) MasterServer.UnregisterHost();
			if (serverUp || clientUp) Disconnected();
			else Shutdown();
		}

		// As in Unity, isServer/isClient still tell the role while OnDisconnectedFromServer runs.
		static void Disconnected() {
			bool wasServer = serverUp, wasClient = clientUp;
			Shutdown();
			serverUp = wasServer;
			clientUp = wasClient;
			Host.Broadcast("OnDisconnectedFromServer");
			serverUp = clientUp = false;
		}

		static int Begin() {
			Engine.BeforeUpdate -= Pump;
			Engine.BeforeUpdate += Pump;
			return ++session;
		}

		static void Shutdown() {
			session++;
			if (listener != null) listener.Stop();
			if (server != null) server.tcp.Close();
			foreach (Peer p in clients) p.tcp.Close();
			listener = null;
			server = null;
			clients.Clear();
			serverUp = clientUp = false;
			self = new NetworkPlayer(0);
		}

		static void Pump() {
			KeyValuePair<int, Action> e;
			while (inbox.TryDequeue(out e)) if (e.Key == session) e.Value();
		}

		static void Post(int s, Action a) { inbox.Enqueue(new KeyValuePair<int, Action>(s, a)); }

		static void Run(Action a) { new Thread(() => a()) { IsBackground = true }.Start(); }

		static string[] Read(BinaryReader r) {
			string[] m = new string[r.ReadInt32()];
			for (int i = 0; i < m.Length; i++) m[i] = r.ReadString();
			return m;
		}

		static void Listen(BinaryReader r, int s, Action<string[]> receive, Action lost) {
			try { while (true) { string[] m = Read(r); Post(s, () => receive(m)); } }
			catch (Exception) { } // closed by either side, or the other process died
			Post(s, lost);
		}

		static void Send(Peer p, params string[] m) {
			MemoryStream buf = new MemoryStream();
			BinaryWriter w = new BinaryWriter(buf);
			w.Write(m.Length);
			foreach (string s in m) w.Write(s);
			try { p.tcp.GetStream().Write(buf.GetBuffer(), 0, (int)buf.Length); }
			catch (Exception) { } // a dead peer is reported by its reader
		}

		// Server side, main thread: a client knocked.
		static void Accept(TcpClient c) {
			c.NoDelay = true;
			Peer p = new Peer { tcp = c };
			if (clients.Count >= maxConns) {
				Send(p, "refused");
				c.Close();
				return;
			}
			p.player = new NetworkPlayer(nextId++);
			clients.Add(p);
			Send(p, "welcome", p.player.ToString());
			int s = session;
			BinaryReader r = new BinaryReader(c.GetStream());
			Run(() => Listen(r, s, m => Relay(p, m), () => {
				if (!clients.Remove(p)) return;
				p.tcp.Close();
				MasterServer.Refresh();
				Host.Broadcast("OnPlayerDisconnected", p.player);
			}));
			MasterServer.Refresh();
			Host.Broadcast("OnPlayerConnected", p.player);
		}

		// Server side: an RPC from a client, message { "rpc", sender, to, path, name, args... }.
		static void Relay(Peer from, string[] m) {
			m[1] = from.player.ToString();
			string to = m[2];
			foreach (Peer p in clients.ToArray()) if (p != from && (to == "O" || to == p.player.ToString())) Send(p, m);
			if (to == "S" || to == "O" || to == "0") Execute(m);
		}

		internal static void SendRPC(NetworkView view, string name, string to, object[] args) {
			if (!serverUp && !clientUp) return; // Unity sends nothing without a connection
			string[] m = new string[5 + args.Length];
			m[0] = "rpc";
			m[1] = self.ToString();
			m[3] = PathOf(view.gameObject);
			m[4] = name;
			for (int i = 0; i < args.Length; i++) {
				m[5 + i] = Encode(args[i]);
				if (m[5 + i] == null) { Debug.LogError("RPC '" + name + "': unsupported argument type " + (args[i] == null ? "null" : args[i].GetType().Name)); return; }
			}
			bool local = to == "A" || to == m[1] || (to == "S" && serverUp);
			if (to == "A") to = "O";
			m[2] = to;
			if (to == "O" || !local) {
				if (clientUp) Send(server, m);
				else foreach (Peer p in clients.ToArray()) if (to == "O" || to == p.player.ToString()) Send(p, m);
			}
			if (local) Execute(m);
		}

		static string PathOf(GameObject go) {
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
			return path;
		}

		// Calls the RPC on the MonoBehaviours of the view's GameObject, adding a NetworkMessageInfo
		// when the method takes one more parameter of that type.
		static void Execute(string[] m) {
			GameObject target = null;
			foreach (GameObject go in Engine.Objects()) if (go.GetComponent<NetworkView>() != null && PathOf(go) == m[3]) { target = go; break; }
			if (target == null) { Debug.LogError("Could't invoke RPC function '" + m[4] + "' because the networkView '" + m[3] + "' doesn't exist"); return; }
			object[] args = new object[m.Length - 5];
			for (int i = 0; i < args.Length; i++) args[i] = Decode(m[5 + i]);
			object[] withInfo = new object[args.Length + 1];
			args.CopyTo(withInfo, 0);
			withInfo[args.Length] = new NetworkMessageInfo { sender = new NetworkPlayer(int.Parse(m[1], CultureInfo.InvariantCulture)), timestamp = Time.time };
			bool found = false;
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) {
				MethodInfo method = Engine.FindMethod(mb.GetType(), m[4]);
				if (method == null) continue;
				found = true;
				ParameterInfo[] ps = method.GetParameters();
				bool wantsInfo = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(NetworkMessageInfo);
				try { Engine.Call(mb, m[4], wantsInfo ? withInfo : args); }
				catch (ArgumentException e) { Debug.LogException(e); } // arguments that do not fit the method
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + m[4] + "' does not exist in any script attached to'" + target.name + "'");
		}

		static string Encode(object a) {
			CultureInfo c = CultureInfo.InvariantCulture;
			if (a is int) return "i" + ((int)a).ToString(c);
			if (a is float) return "f" + ((float)a).ToString("R", c);
			if (a is bool) return (bool)a ? "b1" : "b0";
			if (a is string) return "s" + a;
			if (a is NetworkPlayer) return "p" + a;
			if (a is Vector3) { Vector3 v = (Vector3)a; return "v" + v.x.ToString("R", c) + "," + v.y.ToString("R", c) + "," + v.z.ToString("R", c); }
			return null;
		}

		static object Decode(string s) {
			CultureInfo c = CultureInfo.InvariantCulture;
			string v = s.Substring(1);
			switch (s[0]) {
				case 'i': return int.Parse(v, c);
				case 'f': return float.Parse(v, c);
				case 'b': return v == "1";
				case 'p': return new NetworkPlayer(int.Parse(v, c));
				case 'v': string[] xyz = v.Split(','); return new Vector3(float.Parse(xyz[0], c), float.Parse(xyz[1], c), float.Parse(xyz[2], c));
				default: return v;
			}
		}
	}

	/// <summary>The registry: one file per hosting process, "pid.host", written to a temp file and moved into place.
	/// As in Unity, the server counts as a player in connectedPlayers and playerLimit.</summary>
	public static class MasterServer
	{
		sealed class Entry { public string gameType, gameName, comment, ip; public int port, connectedPlayers, playerLimit, pid; }

		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		static readonly List<HostData> hosts = new List<HostData>();
		static Entry registered;

		static string Folder {
			get {
				string d = Environment.GetEnvironmentVariable("UNITY_MASTERSERVER_DIR");
				return string.IsNullOrEmpty(d) ? Path.Combine(Path.GetTempPath(), "unity-masterserver") : d;
			}
		}

		static string EntryPath { get { return Path.Combine(Folder, Environment.ProcessId + ".host"); } }

		public static void RegisterHost(string gameTypeName, string gameName, string comment) {
			registered = new Entry { gameType = gameTypeName, gameName = gameName, comment = comment, ip = "127.0.0.1", pid = Environment.ProcessId };
			Refresh();
		}

		internal static void Refresh() {
			if (registered == null) return;
			registered.port = Network.listenPort;
			registered.connectedPlayers = Network.connections.Length + 1;
			registered.playerLimit = Network.maxConnections + 1;
			Directory.CreateDirectory(Folder);
			string tmp = Path.Combine(Folder, Environment.ProcessId + ".tmp");
			File.WriteAllText(tmp, JsonSerializer.Serialize(registered, json));
			File.Move(tmp, EntryPath, true);
		}

		public static void UnregisterHost() {
			if (registered == null) return;
			registered = null;
			File.Delete(EntryPath);
		}

		public static void RequestHostList(string gameTypeName) {
			hosts.Clear();
			if (!Directory.Exists(Folder)) return;
			foreach (string file in Directory.GetFiles(Folder, "*.host")) {
				Entry e;
				try { e = JsonSerializer.Deserialize<Entry>(File.ReadAllText(file), json); }
				catch (IOException) { continue; } // unregistered meanwhile
				if (e.gameType != gameTypeName || !Alive(e.pid)) continue;
				hosts.Add(new HostData {
					gameType = e.gameType, gameName = e.gameName, comment = e.comment, guid = e.pid.ToString(CultureInfo.InvariantCulture),
					ip = new[] { e.ip }, port = e.port, connectedPlayers = e.connectedPlayers, playerLimit = e.playerLimit
				});
			}
		}

		static bool Alive(int pid) {
			try { using (Process p = Process.GetProcessById(pid)) return !p.HasExited; }
			catch (ArgumentException) { return false; }
		}

		public static HostData[] PollHostList() { return hosts.ToArray(); }
		public static void ClearHostList() { hosts.Clear(); }
	}
}
