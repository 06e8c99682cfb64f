/*
 * Holds one player's match state. Setting activePower also mirrors the value into that player's
 * PlayerInfo entry as power-up or power-down flags.
 */
using System.Collections.Generic;
using UnityEngine;

internal class Player {
    public string name;
    public int PlayerId;
    public AI_Player ai;
    public Deck deck;

    private GameManager.Powers powerIntern;

    private List<Card> collectedCards;

    public Player(string name) {
        if (name == null) name = "No Name";
        this.name = name;
    }

    public GameManager.Powers activePower {
        get { return powerIntern; }
        set {
            powerIntern = value;
            // Values 1 to 8 set PowerUp and 10 to 17 set PowerDown, so 9 sets neither. PlayerId
            // must already index PlayerInfo.players.
            PlayerInfo.players[PlayerId].PowerUp = (int)value > 0 && (int)value < 9;
            PlayerInfo.players[PlayerId].PowerDown = (int)value > 9 && (int)value < 18;
        }
    }

    // Playing over network
    public bool network;
    // Player removed from the server
    public bool Removed;
    // Cheater
    public bool Cheater;

    public bool IsExternal { get { return ai != null || network; } }

    public bool IsLocal { get { return !network; } }
}
