using UnityEngine;

/// <summary>
/// Ad reward kinds, numbered in order: GEM 0, Coins 1, SPIN 2.
/// </summary>
public enum ADS_REWARD
{
    GEM,
    Coins,
    SPIN
}
