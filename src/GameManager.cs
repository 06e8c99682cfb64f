using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a game: lays out and shuffles the cards, gives the turns, checks the flipped cards against
/// the rules, lights power-ups and power-downs, drives the computer seats and ends the game.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Power-ups are 1..8 and power-downs 10..17, as Player.activePower reads them.
	/// </summary>
	public enum Powers {
		None = 0,
		Hint = 1,
		ExtraTime = 2,
		ScoreBonus = 3,
		SecondChance = 4,
		ScoreLoss = 10,
		HalfTime = 11,
		SkipTurn = 12
	}

	const float SPACING_X = 1.2f;
	const float SPACING_Z = 1.6f;
	const float LOOK_TIME = 1f;			// seconds mismatched cards stay face up
	const float POWER_CHANCE = 0.15f;	// chance per flip that a card lights up

	public static float CameraY = 10f;

	public MenuItems menuItems;
	public OnlineGame onlineGame;
	public GameObject card_prefab;
	public GameObject deck_prefab;
	public Camera gameCamera;

	public bool Paused;

	private GameMode mode;
	private List<Player> players;
	private List<Card> cards;
	private Card[,] grid;
	private int cols, rows;
	private List<Card> faceUp = new List<Card>();
	private Dictionary<Card, Powers> litPowers = new Dictionary<Card, Powers>();
	private Queue<int[]> remoteFlips = new Queue<int[]>();
	private System.Random powerRandom;
	private IEnumerator aiRoutine;

	private int current;
	private int selX, selY;
	private bool turnStarted;
	private bool busy;
	private bool gameOver;
	private float timeLeft;
	private float clock;
	private Powers turnPower;
	private bool powerTaken;
	private bool secondChanceUsed;

	public bool Playing {
		get { return mode != null; }
	}

	/// <summary>
	/// Online games go on while the local menu is open, so only local games freeze on pause.
	/// </summary>
	private bool Frozen {
		get { return Paused && !mode.OnlineGame; }
	}

	private Player Current {
		get { return players[current]; }
	}

	/// <summary>
	/// The player of this device, whose statistics are kept: the first local human seat.
	/// </summary>
	private Player LocalPlayer {
		get { return players.Find(p => !p.IsExternal); }
	}

	public void Init(GameMode gameMode, int? seed) {
		if (Playing) {
			EndGame();
		}
		mode = gameMode;
		// Online sides get the same seed, so they shuffle alike and light the same cards.
		if (seed != null) {
			Random.seed = seed.Value;
		}
		powerRandom = new System.Random(seed ?? Random.Range(0, int.MaxValue));
		CardMaterials.RandomizeCards();

		List<int> faces = new List<int>();
		for (int pair = 0; pair < mode.TotalPairs; pair++) {
			for (int i = 0; i < mode.CalcCardsInPair(pair); i++) {
				faces.Add(pair);
			}
		}
		for (int i = faces.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int tmp = faces[i];
			faces[i] = faces[j];
			faces[j] = tmp;
		}

		cols = Mathf.CeilToInt(Mathf.Sqrt(faces.Count * 1.25f));
		rows = Mathf.CeilToInt((float)faces.Count / cols);
		grid = new Card[cols, rows];
		cards = new List<Card>();
		for (int i = 0; i < faces.Count; i++) {
			int x = i % cols;
			int y = i / cols;
			GameObject cardObj = (GameObject)Instantiate(card_prefab);
			cardObj.transform.position = new Vector3((x - (cols - 1) / 2f) * SPACING_X, 0f, ((rows - 1) / 2f - y) * SPACING_Z);
			Card card = cardObj.GetComponent<Card>();
			card.InitId(faces[i], x, y);
			card.OnCardClick += CardClicked;
			card.OnCardHover += CardHovered;
			grid[x, y] = card;
			cards.Add(card);
		}

		float width = cols * SPACING_X;
		float depth = rows * SPACING_Z;
		Environment.PlaygroundSize(new Vector3(width, depth, 0f));
		// High enough to see the grid and the decks beside it with a 60 degree view.
		CameraY = Mathf.Max((depth + 2f) / 2f, (width + 4f) / 2f / gameCamera.aspect) / Mathf.Tan(30f * Mathf.Deg2Rad) + 1f;

		players = new List<Player>();
		for (int i = 0; i < mode.Players.Count; i++) {
			PlayerMode pm = mode.Players[i];
			Player player = new Player(pm.name);
			player.PlayerId = i;
			player.network = pm.network;
			if (pm.ai != null && !pm.network) {
				player.ai = new AI_Player(pm.ai);
			}
			Vector3 deckPos = new Vector3((i % 2 == 0 ? -1f : 1f) * (width / 2f + 1.2f), 0f, (i < 2 ? -0.25f : 0.25f) * depth + Environment.GetDeckYoff);
			Environment.DeckPos(i, deckPos);
			GameObject deckObj = (GameObject)Instantiate(deck_prefab);
			deckObj.transform.position = deckPos;
			player.deck = deckObj.GetComponent<Deck>();
			player.deck.updatePlayer = i;
			player.activePower = Powers.None;
			PlayerInfo info = PlayerInfo.players[i];
			info.Show = true;
			info.Name = player.name;
			info.Score = "0";
			info.Turn = string.Empty;
			players.Add(player);
		}

		faceUp.Clear();
		litPowers.Clear();
		remoteFlips.Clear();
		current = 0;
		selX = selY = 0;
		turnStarted = busy = gameOver = false;
		clock = 0f;
		if (mode.OnlineGame) {
			OnlineGame.ServerSync = false;
		}
		StartCoroutine(BeginGame());
	}

	IEnumerator BeginGame() {
		// Lets the cards settle before the first turn.
		yield return new WaitForSeconds(1f);
		if (mode.OnlineGame) {
			onlineGame.SendServerSync();
			while (!OnlineGame.ServerSync) {
				yield return null;
			}
		}
		turnStarted = true;
		SelectCard(selX, selY);
		StartTurn(players.FindIndex(p => !p.Removed));
	}

	void Update() {
		if (!Playing) {
			return;
		}
		UpdateCamera();
		if (Frozen) {
			return;
		}
		if (!Paused && InputManager.KeyPressed(InputManager.InputKeys.Back)) {
			Paused = true;
			menuItems.ActivateMenu(true);
			menuItems.LoadMenu("Pause");
			return;
		}
		if (!turnStarted || gameOver) {
			return;
		}

		while (!busy && remoteFlips.Count > 0) {
			int[] flip = remoteFlips.Dequeue();
			ApplyRemoteFlip(flip[0], flip[1]);
		}

		if (mode.TimeAttack) {
			clock += Time.deltaTime;
		}
		else if (mode.TimeLimitEnabled && !busy) {
			timeLeft -= Time.deltaTime;
			// The seat's own side decides when its time is up and tells the others.
			if (timeLeft <= 0f && !Current.network) {
				if (mode.OnlineGame) {
					onlineGame.SendFlipCard(-1, -1);
				}
				TimeUp();
			}
		}
		UpdateHUD();

		if (!busy && !Paused && !Current.IsExternal) {
			if (InputManager.KeyPressed(InputManager.InputKeys.Up)) MoveSelection(0, -1);
			if (InputManager.KeyPressed(InputManager.InputKeys.Down)) MoveSelection(0, 1);
			if (InputManager.KeyPressed(InputManager.InputKeys.Left)) MoveSelection(-1, 0);
			if (InputManager.KeyPressed(InputManager.InputKeys.Right)) MoveSelection(1, 0);
			if (InputManager.KeyPressed(InputManager.InputKeys.Action) && grid[selX, selY] != null) {
				grid[selX, selY].OnMouseButtonUp();
			}
		}
	}

	void UpdateCamera() {
		// cameraMov 0 keeps the camera still.
		Vector3 sway = new Vector3(Mathf.Sin(Time.time * 0.4f), 0f, Mathf.Cos(Time.time * 0.3f)) * 0.4f * MenuItems.cameraMov;
		gameCamera.transform.position = new Vector3(0f, CameraY, 0f) + sway;
		gameCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	void UpdateHUD() {
		for (int i = 0; i < players.Count; i++) {
			string turn = string.Empty;
			if (mode.TimeAttack) {
				turn = "Time: " + clock.ToString("0.0") + " s";
			}
			else if (i == current && !gameOver) {
				turn = mode.TimeLimitEnabled ? "Turn: " + Mathf.CeilToInt(Mathf.Max(0f, timeLeft)) + " s" : "Turn";
			}
			PlayerInfo.players[i].Turn = turn;
		}
	}

	float TurnTime() {
		return mode.SecondsToMove * (turnPower == Powers.ExtraTime ? 2f : turnPower == Powers.HalfTime ? 0.5f : 1f);
	}

	void StartTurn(int seat) {
		current = seat;
		Player player = Current;
		turnPower = player.activePower;
		powerTaken = false;
		secondChanceUsed = false;
		switch (turnPower) {
		case Powers.Hint:
			ShowHint();
			break;
		case Powers.ScoreBonus:
			player.deck.ExtraScore += 2;
			break;
		case Powers.ScoreLoss:
			player.deck.ExtraScore -= 2;
			break;
		case Powers.SkipTurn:
			player.activePower = Powers.None;
			StripeMessage.Show(player.name + " skips a turn", 1.5f);
			NextTurn();
			return;
		}
		ContinueTurn();
	}

	/// <summary>
	/// The seat on turn goes on: its move time starts again and a computer seat picks its next card.
	/// </summary>
	void ContinueTurn() {
		if (Current.Removed) {
			NextTurn();
			return;
		}
		timeLeft = TurnTime();
		UpdateHUD();
		if (aiRoutine != null) {
			StopCoroutine(aiRoutine);
			aiRoutine = null;
		}
		if (Current.ai != null) {
			Current.ai.Forget();
			aiRoutine = AITurn();
			StartCoroutine(aiRoutine);
		}
	}

	/// <summary>
	/// A computer seat moves the highlight to the card it picks, one step at a time, and flips it
	/// after a pause; it goes on until a set or a mismatch is being resolved.
	/// </summary>
	IEnumerator AITurn() {
		AI_Player ai = Current.ai;
		while (!busy && !gameOver) {
			yield return new WaitForSeconds(ai.config.thinkTime);
			List<Card> faceDown = cards.FindAll(c => !c.Taken && !faceUp.Contains(c));
			Card target = ai.ChooseCard(faceDown, faceUp, mode);
			while (selX != target.Xpos || selY != target.Ypos) {
				while (Paused) {
					yield return null;
				}
				// Rows above the last are full, so go up before sideways and sideways before down.
				if (selY != target.Ypos && (target.Ypos < selY || selX == target.Xpos)) {
					MoveSelection(0, target.Ypos > selY ? 1 : -1);
				}
				else {
					MoveSelection(target.Xpos > selX ? 1 : -1, 0);
				}
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(ai.config.thinkTime);
			while (Paused) {
				yield return null;
			}
			Flip(target);
		}
		aiRoutine = null;
	}

	void EndTurn() {
		Player player = Current;
		// A power taken this turn acts on the next one; the one that acted now is used up.
		if (!powerTaken) {
			player.activePower = Powers.None;
		}
		turnPower = Powers.None;
		foreach (Card card in cards) {
			card.Hint = false;
		}
	}

	void NextTurn() {
		EndTurn();
		int next = current;
		do {
			next = (next + 1) % players.Count;
		} while (players[next].Removed && next != current);
		StartTurn(next);
	}

	/// <summary>
	/// Marks the face-down cards of one whole set, the set of the first face-down card that has one.
	/// </summary>
	void ShowHint() {
		foreach (Card card in cards) {
			if (card.Taken || faceUp.Contains(card)) continue;
			List<Card> set = cards.FindAll(c => c.CardId == card.CardId && !c.Taken && !faceUp.Contains(c));
			if (set.Count >= mode.CalcCardsInPair(card.CardId)) {
				foreach (Card c in set) {
					c.Hint = true;
				}
				return;
			}
		}
	}

	public void SelectCard(int x, int y) {
		if (!Playing || x < 0 || y < 0 || x >= cols || y >= rows) {
			return;
		}
		selX = x;
		selY = y;
		foreach (Card card in cards) {
			card.Highlight = card == grid[x, y];
		}
		if (MenuItems.CardSelectSound) {
			SoundEffect.PlayHighlight(1f);
		}
	}

	void MoveSelection(int dx, int dy) {
		int x = Mathf.Clamp(selX + dx, 0, cols - 1);
		int y = Mathf.Clamp(selY + dy, 0, rows - 1);
		// The last row may be shorter than the others.
		if (grid[x, y] == null) {
			return;
		}
		SelectCard(x, y);
		if (mode.OnlineGame) {
			onlineGame.SendHighlightCard(x, y);
		}
	}

	void CardHovered(Card card) {
		if (turnStarted && !busy && !Paused && !gameOver && !Current.IsExternal && (card.Xpos != selX || card.Ypos != selY)) {
			MoveSelection(card.Xpos - selX, card.Ypos - selY);
		}
	}

	/// <summary>
	/// A click on a card, by the local seat on turn.
	/// </summary>
	void CardClicked(Card card) {
		if (!turnStarted || busy || Paused || gameOver || Current.IsExternal || card.Taken || faceUp.Contains(card)) {
			return;
		}
		Flip(card);
	}

	/// <summary>
	/// A flip of the local side (a player or a computer seat), sent to the other sides online.
	/// </summary>
	void Flip(Card card) {
		if (mode.OnlineGame) {
			onlineGame.SendFlipCard(card.Xpos, card.Ypos);
		}
		DoFlip(card);
	}

	/// <summary>
	/// A flip from another side; it waits while a set or a mismatch is being resolved.
	/// </summary>
	public void FlipCard(int x, int y) {
		if (Playing) {
			remoteFlips.Enqueue(new int[] { x, y });
		}
	}

	void ApplyRemoteFlip(int x, int y) {
		if (x == -1 && y == -1 && Current.network) {
			TimeUp();
			return;
		}
		Card card = x >= 0 && y >= 0 && x < cols && y < rows ? grid[x, y] : null;
		if (!Current.network || card == null || card.Taken || faceUp.Contains(card)) {
			// Out of turn, or a card that can't be flipped.
			int cheater = Current.network ? current : players.FindIndex(p => p.network && !p.Removed);
			if (cheater >= 0) {
				CheaterReport(cheater);
				onlineGame.Cheat(cheater, true);
			}
			return;
		}
		SelectCard(x, y);
		DoFlip(card);
	}

	void DoFlip(Card card) {
		Player player = Current;
		card.Flip();
		Environment.CardFlip(card.transform.position);
		faceUp.Add(card);
		timeLeft = TurnTime();
		foreach (Player p in players) {
			if (p.ai != null) p.ai.CardSeen(card);
		}
		if (player == LocalPlayer) {
			PlayerStats.CardFlipped();
		}
		if (card.PowerUp || card.PowerDown) {
			TakePower(player, card);
		}
		LightCard();

		if (card.CardId != faceUp[0].CardId) {
			SoundEffect.PlayMismatch(1f);
			StartCoroutine(FlipBack(!mode.TimeAttack && (turnPower != Powers.SecondChance || secondChanceUsed)));
			secondChanceUsed = turnPower == Powers.SecondChance;
		}
		else if (faceUp.Count == mode.CalcCardsInPair(card.CardId)) {
			StartCoroutine(Collect());
		}
	}

	void TakePower(Player player, Card card) {
		bool up = card.PowerUp;
		card.PowerUp = card.PowerDown = false;
		player.activePower = litPowers[card];
		PlayerInfo.players[player.PlayerId].PowerName = PowerName(litPowers[card]);
		litPowers.Remove(card);
		powerTaken = true;
		card.GetComponent<CardAnim>().Straighten();
		if (up) {
			SoundEffect.PlayPowerUp(1f);
		}
		else {
			SoundEffect.PlayPowerDown(1f);
		}
		if (player == LocalPlayer) {
			PlayerStats.PowerCollected(up);
		}
	}

	public static string PowerName(Powers power) {
		switch (power) {
		case Powers.Hint: return "Hint";
		case Powers.ExtraTime: return "Double Time";
		case Powers.ScoreBonus: return "+2 Points";
		case Powers.SecondChance: return "Second Chance";
		case Powers.ScoreLoss: return "-2 Points";
		case Powers.HalfTime: return "Half Time";
		case Powers.SkipTurn: return "Skip Turn";
		default: return string.Empty;
		}
	}

	/// <summary>
	/// After a flip a face-down card may light up. A power-up never lights on a card of a face that
	/// is up; a power-down does so half the time when there is one.
	/// </summary>
	void LightCard() {
		List<Card> free = cards.FindAll(c => !c.Taken && !faceUp.Contains(c) && !c.PowerUp && !c.PowerDown);
		List<Card> matching = free.FindAll(c => faceUp.Exists(up => up.CardId == c.CardId));
		List<Card> other = free.FindAll(c => !matching.Contains(c));
		double roll = powerRandom.NextDouble();
		if (mode.PowerUps && roll < POWER_CHANCE && !cards.Exists(c => c.PowerUp) && other.Count > 0) {
			Light(other[powerRandom.Next(other.Count)], (Powers)(1 + powerRandom.Next(4)));
		}
		else if (mode.PowerDowns && roll >= POWER_CHANCE && roll < 2 * POWER_CHANCE && !cards.Exists(c => c.PowerDown) && free.Count > 0) {
			List<Card> from = matching.Count > 0 && (powerRandom.Next(2) == 0 || other.Count == 0) ? matching : other;
			Light(from[powerRandom.Next(from.Count)], (Powers)(10 + powerRandom.Next(3)));
		}
	}

	/// <summary>
	/// Lights the card with the power that flipping it gives.
	/// </summary>
	internal void Light(Card card, Powers power) {
		bool up = (int)power < 9;
		card.PowerUp = up;
		card.PowerDown = !up;
		litPowers[card] = power;
		SoundEffect.PlayPowerFind(up ? 1.2f : 0.8f);
	}

	IEnumerator WaitForFlips() {
		while (faceUp.Exists(c => !c.collider.enabled)) {
			yield return null;
		}
	}

	/// <summary>
	/// The face-up cards are turned back after a short look; then the turn passes, or the seat goes
	/// on (Time Attack, Second Chance).
	/// </summary>
	IEnumerator FlipBack(bool passTurn) {
		busy = true;
		yield return StartCoroutine(WaitForFlips());
		yield return new WaitForSeconds(LOOK_TIME);
		while (Frozen) {
			yield return null;
		}
		foreach (Card card in faceUp) {
			card.Flip();
		}
		yield return StartCoroutine(WaitForFlips());
		faceUp.Clear();
		busy = false;
		if (passTurn) {
			NextTurn();
		}
		else {
			ContinueTurn();
		}
	}

	void TimeUp() {
		StripeMessage.Show("Time's up!", 1f);
		if (faceUp.Count > 0) {
			StartCoroutine(FlipBack(true));
		}
		else {
			NextTurn();
		}
	}

	IEnumerator Collect() {
		busy = true;
		Player player = Current;
		yield return StartCoroutine(WaitForFlips());
		yield return new WaitForSeconds(0.3f);
		while (Frozen) {
			yield return null;
		}
		foreach (Card card in faceUp) {
			card.Taken = true;
			card.Highlight = card.Hint = false;
			card.AddToDeck(player.deck);
			Environment.CardCollect(card.transform.position);
		}
		// The highlight moves from the taken card to the nearest card still in play.
		Card selected = grid[selX, selY];
		Card nearest = null;
		foreach (Card card in cards) {
			if (!card.Taken && (nearest == null || Mathf.Abs(card.Xpos - selX) + Mathf.Abs(card.Ypos - selY) < Mathf.Abs(nearest.Xpos - selX) + Mathf.Abs(nearest.Ypos - selY))) {
				nearest = card;
			}
		}
		if (selected.Taken && nearest != null) {
			SelectCard(nearest.Xpos, nearest.Ypos);
		}
		if (player == LocalPlayer) {
			PlayerStats.CardsCollected(faceUp.Count);
		}
		faceUp.Clear();
		busy = false;
		if (cards.TrueForAll(c => c.Taken)) {
			StartCoroutine(GameOver());
		}
		else if (mode.ContinueAfterSuccess || mode.TimeAttack) {
			ContinueTurn();
		}
		else {
			NextTurn();
		}
	}

	IEnumerator GameOver() {
		gameOver = true;
		// The sides end one after the other; a side that already ended is no lost connection.
		if (mode.OnlineGame) {
			OnlineGame.endingGame = true;
		}
		UpdateHUD();
		// Lets the last cards land on the deck.
		yield return new WaitForSeconds(1f);
		List<Player> seated = players.FindAll(p => !p.Removed);
		int best = int.MinValue;
		foreach (Player p in seated) {
			best = Mathf.Max(best, p.deck.Score);
		}
		List<Player> winners = seated.FindAll(p => p.deck.Score == best);
		string result;
		if (mode.TimeAttack) {
			result = "Time: " + clock.ToString("0.0") + " seconds";
		}
		else if (winners.Count == 1) {
			result = winners[0].name + " wins!";
		}
		else {
			result = "Draw: " + string.Join(", ", winners.ConvertAll(p => p.name).ToArray());
		}
		StripeMessage.Show(result);
		Player local = LocalPlayer;
		if (local != null) {
			PlayerStats.GameFinished(mode, local.deck.Score, winners.Count == 1 && winners[0] == local, winners.Count > 1 && winners.Contains(local), clock);
		}
		yield return new WaitForSeconds(4f);
		StripeMessage.Hide();
		EndGame();
		ColorManager.Colors.Randomize();
		menuItems.ActivateMenu(true);
		menuItems.LoadMenu("Main Menu");
	}

	public void CheaterReport(int id) {
		if (!Playing || id < 0 || id >= players.Count) {
			return;
		}
		players[id].Cheater = true;
		PlayerInfo.players[id].Name = players[id].name + " (Cheater)";
		StripeMessage.Show(players[id].name + " is cheating!", 2f);
	}

	/// <summary>
	/// A seat whose player left: the game goes on without it.
	/// </summary>
	public void RemovePlayer(int index) {
		if (!Playing || index < 0 || index >= players.Count) {
			return;
		}
		players[index].Removed = true;
		PlayerInfo.players[index].Show = false;
		if (index == current && turnStarted && !gameOver && !busy) {
			if (faceUp.Count > 0) {
				StartCoroutine(FlipBack(true));
			}
			else {
				NextTurn();
			}
		}
	}

	/// <summary>
	/// Ends the game at once and opens the given menu.
	/// </summary>
	public void ForceEndGame(string menu) {
		EndGame();
		StripeMessage.Hide();
		menuItems.ActivateMenu(true);
		menuItems.LoadMenu(menu);
	}

	/// <summary>
	/// Removes the cards, decks and HUDs of the game.
	/// </summary>
	public void EndGame() {
		StopAllCoroutines();
		aiRoutine = null;
		bool online = mode != null && mode.OnlineGame;
		if (cards != null) {
			foreach (Card card in cards) {
				Destroy(card.gameObject);
			}
		}
		if (players != null) {
			foreach (Player player in players) {
				player.activePower = Powers.None;
				Destroy(player.deck.gameObject);
			}
		}
		foreach (PlayerInfo info in PlayerInfo.players) {
			info.Show = false;
		}
		mode = null;
		players = null;
		cards = null;
		grid = null;
		faceUp.Clear();
		Paused = false;
		if (online) {
			OnlineGame.EndGame();
		}
	}
}
