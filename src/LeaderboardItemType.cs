/*
 * Leaderboard kinds numbered 0 to 2: global, richest and most liked.
 */
using UnityEngine;
using UnityEngine.UI;

public enum LeaderboardItemType
{
    global,
    Richest,
    MostLiked,
    Normal

}
