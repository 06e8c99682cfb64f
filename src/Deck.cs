/*
 * Collects taken cards as children, stacking each one 0.1 higher, and reports the score to the
 * player entry given by updatePlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Deck : MonoBehaviour {
	public int? updatePlayer;
	public List<Card> cards;

	//Deck expands up as it gets more cards
	public Vector3 TopPos {
		get {
			return transform.position + new Vector3(0, cards.Count * 0.1f, 0);
		}
	}

	private int extraScore = 0;
	public int ExtraScore {
		get {
			return extraScore;
		}
		set {
			extraScore = value;
			UpdatePlayer();
		}
	}

	public int Score {
		get {
			return cards.Count + ExtraScore;
		}
	}

	void Awake () {
		cards = new List<Card>();
		ExtraScore = 0;
	}

	public Vector3 AddCard(Card card) {
		card.transform.parent = transform;
		cards.Add(card);
		return TopPos;
	}

	/// <summary>
	/// Counts only cards that finished their move animation, so the shown score and the sound pitch
	/// (0.6 plus 0.05 per point) update on arrival, while Score already counts a card at AddCard.
	/// </summary>
	private int cardCount = 0;

	public void CardAdded() {
		cardCount++;
		UpdatePlayer();
	}

	void UpdatePlayer() {
		if(updatePlayer != null) {
			PlayerInfo.players[updatePlayer.Value].Score = (cardCount + ExtraScore).ToString();
			SoundEffect.PlayMove(0.6f + (cardCount + ExtraScore) / 20f);
		}
	}
}
