/*
 * Gives explicit integer leaderboard IDs for score and time boards per infinite-mode variant;
 * Random has only a time board.
 */
using UnityEngine;

public enum InfiniteModeLeaderBoard
{
    ExtremeModeScore = 718837,
    ExtremeModeTime = 743957,

    ClusterModeScore = 743947,
    ClusterModeTime = 743967,

    RandomModeTime = 844446,
}
