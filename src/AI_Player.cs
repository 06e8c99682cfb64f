using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A computer seat: it remembers the cards it saw face up and picks the next card to flip.
/// </summary>
public class AI_Player {
	public AI_Config config;

	private Dictionary<Card, int> memory = new Dictionary<Card, int>();

	public AI_Player(AI_Config config) {
		this.config = config;
	}

	public int Remembered {
		get { return memory.Count; }
	}

	public bool Knows(Card card) {
		return memory.ContainsKey(card);
	}

	/// <summary>
	/// Called for every card flipped face up, whoever flipped it.
	/// </summary>
	public void CardSeen(Card card) {
		memory[card] = card.CardId;
	}

	/// <summary>
	/// Called when the computer's turn begins: each remembered card may be forgotten.
	/// </summary>
	public void Forget() {
		List<Card> known = new List<Card>(memory.Keys);
		foreach (Card card in known) {
			if (card == null || card.Taken || Random.value < config.forgetChance) {
				memory.Remove(card);
			}
		}
	}

	/// <summary>
	/// Picks the next card among the face-down ones: another of the face that is up when it knows
	/// one, else a whole set it knows, else a card it doesn't know.
	/// </summary>
	public Card ChooseCard(List<Card> faceDown, List<Card> faceUp, GameMode mode) {
		if (faceUp.Count > 0) {
			Card known = FindKnown(faceDown, faceUp[0].CardId);
			if (known != null) return known;
		}
		else {
			Dictionary<int, int> counts = new Dictionary<int, int>();
			foreach (Card card in faceDown) {
				int face;
				if (memory.TryGetValue(card, out face)) {
					counts[face] = (counts.ContainsKey(face) ? counts[face] : 0) + 1;
					if (counts[face] >= mode.CalcCardsInPair(face)) return FindKnown(faceDown, face);
				}
			}
		}
		List<Card> unknown = faceDown.FindAll(c => !memory.ContainsKey(c));
		if (unknown.Count == 0) unknown = faceDown;
		return unknown[Random.Range(0, unknown.Count)];
	}

	Card FindKnown(List<Card> faceDown, int face) {
		foreach (Card card in faceDown) {
			int known;
			if (memory.TryGetValue(card, out known) && known == face) return card;
		}
		return null;
	}
}
