using UnityEngine;

/// <summary>
/// One player's HUD: name, score, turn and time, power. The four HUDs register themselves in
/// players by their index.
/// </summary>
public class PlayerInfo : MonoBehaviour {
	public static PlayerInfo[] players = new PlayerInfo[4];

	public int index;
	public tk2dTextMesh nameText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh turnText;
	public tk2dTextMesh powerText;

	public bool PowerUp;
	public bool PowerDown;
	/// <summary>The name of the power that PowerUp or PowerDown stands for.</summary>
	public string PowerName = string.Empty;

	public bool Show {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public string Name {
		get { return nameText.text; }
		set { nameText.text = value; }
	}

	public string Score {
		get { return scoreText.text; }
		set { scoreText.text = value; }
	}

	public string Turn {
		get { return turnText.text; }
		set { turnText.text = value; }
	}

	void Awake() {
		players[index] = this;
		Show = false;
	}

	void Update() {
		powerText.text = PowerUp ? "Power-Up: " + PowerName : PowerDown ? "Power-Down: " + PowerName : string.Empty;
		powerText.color = PowerUp ? new Color(1f, 0.8f, 0f) : new Color(0.3f, 0.5f, 1f);
	}
}
