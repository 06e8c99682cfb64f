/*
 * Holds the rule set and player list for one match, and derives further values from them on
 * demand, such as the total card count, how many cards each picture needs, whether the match is
 * online and whether achievements count. The copy constructor makes an independent player list, so
 * a copied mode can be edited without changing the source's list. With MixedCardsInPair,
 * CardsInPair acts as the maximum, and each pair's count rises from 2 up to that maximum across
 * the pair indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMode
{
    public List<PlayerMode> Players;
    public int CardsInPair;
    public int TotalPairs;
    public int SecondsToMove;
    public bool ContinueAfterSuccess;
    public bool TimeAttack;
    public bool MixedCardsInPair;
    public bool PowerUps;
    public bool PowerDowns;

    public GameMode() {
        Players = new List<PlayerMode>();
    }

    /// <summary>
    /// Each PlayerMode is rebuilt, so adding or removing players on the copy leaves the source list
    /// alone. The ai value is assigned as it is, not cloned.
    /// </summary>
    public GameMode(GameMode clone) {
        CardsInPair = clone.CardsInPair;
        TotalPairs = clone.TotalPairs;
        SecondsToMove = clone.SecondsToMove;
        ContinueAfterSuccess = clone.ContinueAfterSuccess;
        TimeAttack = clone.TimeAttack;
        MixedCardsInPair = clone.MixedCardsInPair;
        PowerUps = clone.PowerUps;
        PowerDowns = clone.PowerDowns;

        Players = new List<PlayerMode>();
        foreach (PlayerMode player in clone.Players)
            Players.Add(new PlayerMode() { network = player.network, ai = player.ai, name = player.name });
    }

    public bool TimeLimitEnabled {
        get {
            // Zero seconds means turns are unlimited. Any other value turns the limit on.
            return (SecondsToMove != 0);
        }
    }

    public bool IsInvalid {
        get {
            // Time attack is played solo, so it needs at least one player. Every other mode needs
            // at least two.
            if (Players.Count < (TimeAttack ? 1 : 2))
                return true;

            return false;
        }
    }

    public int TotalCards {
        get {
            if (!MixedCardsInPair)
                return (CardsInPair * TotalPairs);

            int total = 0;

            // Sums each pair's own count. With CardsInPair 4 and TotalPairs 3, the sum is 2 + 3 +
            // 4 = 9 cards.
            for (int i = 0; i < TotalPairs; i++)
                total += CalcCardsInPair(i);

            return total;
        }
    }

    public int CalcCardsInPair(int pairIndex) {
        if (!MixedCardsInPair)
            return CardsInPair;

        // Spreads counts linearly from 2 at pair 0 to CardsInPair at the last pair, then rounds.
        // With CardsInPair 4 and TotalPairs 3: pair 0 gives t=0 and 2, pair 1 gives t=0.5 and 3,
        // pair 2 gives t=1 and 4.
        return Mathf.RoundToInt(Mathf.Lerp(2, CardsInPair, (float)pairIndex / (TotalPairs - 1)));
    }

    /// <summary>
    /// Returns each distinct per-pair count in order of first appearance. The 4/3 example gives [2,
    /// 3, 4], and a non-mixed mode gives just [CardsInPair].
    /// </summary>
    public List<int> CalcCardCounts() {
        List<int> counts = new List<int>();

        if (!MixedCardsInPair) {
            counts.Add(CardsInPair);

        } else {
            for (int pair = 0; pair < TotalPairs; pair++) {
                int cpc = CalcCardsInPair(pair);

                if (!counts.Contains(cpc))
                    counts.Add(cpc);

            }
        }

        return counts;
    }

    public bool OnlineGame {
        get {
            return (NetworkPlayers > 0);
        }
    }

    public bool AchievementsEnabled {
        get {
            if (TotalCards < 20)
                return false;

            //player 1 must be human

            if (Players[0].ai != null)
                return false;

            bool strongAI = false;
            bool hasAI = false;

            foreach (PlayerMode pm in Players) {
                if (pm.ai != null) {
                    hasAI = true;
                    // A single AI at skill 50 or above is enough, even when weaker AIs are also
                    // playing.
                    if (pm.ai.aiSkillLevel >= 50)
                        strongAI = true;
                }
            }

            if (hasAI && !strongAI)
                return false;

            // With no AI, the game must have at least one network player. A local game between
            // humans only does not qualify.
            if (!hasAI && !OnlineGame)
                return false;

            //max turn time - at most 1 minute:

            if (SecondsToMove > 60)
                return false;

            return true;
        }
    }

    public int NetworkPlayers {
        get {
            int count = 0;

            foreach (PlayerMode player in Players) {
                if (player.network)
                    count++;
            }

            return count;
        }
    }
}

/// <summary>
/// A null ai marks a player that is not AI-controlled. network marks a player who joins over the
/// network.
/// </summary>
public class PlayerMode
{
    public AI_Config ai;
    public string name;
    public bool network;
}
