/*
 * Keeps per-player statistics in static arrays so they survive scene loads between rounds, and
 * derives the match winner and end-of-game awards from them. The winner property and every public
 * method lazily create the nine arrays of four slots, and each player's counts live at slot
 * PlayerIndex minus one. Clear resets the counts and the round counter but leaves numberOfPlayers
 * as GameController last set it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    static public int numberOfPlayers;
    static public int numberOfRoundsPlayed;

    static private int[] _wins;
    static private int[] _kills;
    static private int[] _deaths;
    static private int[] _digs;
    static private int[] _steps;
    static private int[] _ricochets;
    static private int[] _crownSnatches;
    static private int[] _crownRemovals;
    static private int[] _missedShots;

    public enum ResultParameter
    {
        Highest,
        Lowest
    }

    /// <summary>
    /// Ties are broken in stages: most wins, then most kills among those, then fewest deaths among
    /// players in both sets. Example with three players, wins 2,2,1 and kills 4,1,1: P1 and P2 tie
    /// on wins, P1 alone has most kills and is in the win set, so P1 wins. Any remaining tie yields
    /// None.
    /// </summary>
    static public PlayerIndex winner
    {
        get
        {
            if (!_hasInitialized)
                Initialize();

            var max_wins = GetHighestFromArray(_wins);

            if (max_wins.Count == 1)
                return max_wins[0];

            var max_kills = GetHighestFromArray(_kills);
            
            // A sole kill leader who is not among the top winners does not decide it, and the
            // check falls through to deaths.
            if (max_kills.Count == 1 && max_wins.Contains(max_kills[0]))
                return max_kills[0];

            var min_deaths = GetLowestFromArray(_deaths);

            if (min_deaths.Count == 1 && max_wins.Contains(min_deaths[0]) && max_kills.Contains(min_deaths[0]))
                return min_deaths[0];

            return PlayerIndex.None;
        }
    }

    static private List<PlayerIndex> GetHighestFromArray(int[] array)
    {
        if(!_hasInitialized)
            Initialize();

        // Starting at zero, a column with no counts gives max 0 and lists every player, so an
        // award on such a column ends in a tie.
        int max = 0;
        foreach(var i in array)
        {
            if (i > max)
                max = i;
        }

        List<PlayerIndex> l = new List<PlayerIndex>();

        // The maximum is read over all four slots, but only the first numberOfPlayers slots are
        // listed; unused slots stay at zero and cannot exceed a real maximum.
        for(int i=0; i<numberOfPlayers; i++)
        {
            if(array[i] == max)
            {
                l.Add((PlayerIndex)(i+1));
            }
        }

        return l;
    }

    static public int GetKillsFor(PlayerIndex index)
    {
        if (!_hasInitialized)
            Initialize();

        int i = ((byte)index) - 1;
        return _kills[i];
    }

    static public int GetDeathsFor(PlayerIndex index)
    {
        if (!_hasInitialized)
            Initialize();

        int i = ((byte)index)-1;
        return _deaths[i];
    }

    static private List<PlayerIndex> GetLowestFromArray(int[] array)
    {
        // Uses 10000 as the start value, so counts at or above it are never taken as the minimum.
        // Only the players' slots are scanned: the unused ones stay at zero and would always be lowest.
        int min = 10000;
        for (int i = 0; i < numberOfPlayers; i++)
        {
            if (array[i] < min)
                min = array[i];
        }

        List<PlayerIndex> l = new List<PlayerIndex>();

        for (int i = 0; i < numberOfPlayers; i++)
        {
            if (array[i] == min)
            {
                l.Add((PlayerIndex)(i + 1));
            }
        }

        return l;
    }

    static public PlayerIndex GetAwardedFor(AwardType type)
    {
        if (!_hasInitialized)
            Initialize();

        List<PlayerIndex> list = null;

        switch (type)
        {
            case AwardType.Tennis_Master:
                list = GetHighestFromArray(_ricochets);
                break;
            case AwardType.Bloodthirsty:
                list = GetHighestFromArray(_kills);
                break;
            case AwardType.Dethroner:
                list = GetHighestFromArray(_crownRemovals);
                break;
            case AwardType.Graverobber:
                list = GetHighestFromArray(_digs);
                break;
            case AwardType.Blindfold:
                list = GetHighestFromArray(_missedShots);
                break;
            case AwardType.Easy_Prey:
                list = GetHighestFromArray(_deaths);
                break;
            // Slow_Walker and Peasant go to the lowest count rather than the highest.
            case AwardType.Slow_Walker:
                list = GetLowestFromArray(_steps);
                break;
            case AwardType.Peasant:
                list = GetLowestFromArray(_crownSnatches);
                break;
        }

        // Only a single holder gets an award; a tie, or a type the switch does not handle, gives
        // None.
        if(list != null && list.Count == 1)
            return list[0];

        return PlayerIndex.None;
    }


    static private bool _hasInitialized;

    static private void Initialize()
    {
        if (_hasInitialized)
            return;

        // Arrays are sized for four players, so only indexes Player1 to Player4 map to a slot.
        _wins = new int[4];
        _kills = new int[4];
        _deaths = new int[4];
        _digs = new int[4];
        _steps = new int[4];
        _ricochets = new int[4];
        _crownSnatches = new int[4];
        _crownRemovals = new int[4];
        _missedShots = new int[4];
        _hasInitialized = true;
    }

    static public void Clear()
    {
        if (!_hasInitialized)
            Initialize();

        numberOfRoundsPlayed = 0;

        // Clearing keeps the existing arrays, so counts reset without reallocating between
        // matches.
        System.Array.Clear(_wins, 0, 4);
        System.Array.Clear(_kills, 0, 4);
        System.Array.Clear(_deaths, 0, 4);
        System.Array.Clear(_digs, 0, 4);
        System.Array.Clear(_steps, 0, 4);
        System.Array.Clear(_ricochets, 0, 4);
        System.Array.Clear(_crownSnatches, 0, 4);
        System.Array.Clear(_crownRemovals, 0, 4);
        System.Array.Clear(_missedShots, 0, 4);
    }

    static public void AddWin(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _wins[index]++;
    }

    static public void AddKillDeath(PlayerIndex killed, PlayerIndex killer)
    {
        if (!_hasInitialized)
            Initialize();

        // One call records both sides of a kill: a kill for the killer and a death for the player
        // killed.
        int index = ((int)killer) - 1;
        _kills[index]++;

        index = ((int)killed) - 1;
        _deaths[index]++;
    }

    static public void AddDig(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _digs[index]++;
    }

    static public void AddStep(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _steps[index]++;
    }

    static public void AddRicochet(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _ricochets[index]++;
    }

    static public void AddCrownSnatch(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _crownSnatches[index]++;
    }

    static public void AddCrownRemoval(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _crownRemovals[index]++;
    }

    static public void AddMissedShot(PlayerIndex pi)
    {
        if (!_hasInitialized)
            Initialize();

        int index = ((int)pi) - 1;
        _missedShots[index]++;
    }
}
