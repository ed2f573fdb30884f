using System;

/// <summary>
/// An achievement: a count of products sold, harvested, made or collected that earns a bronze,
/// a silver and a gold medal at its three targets. TarrgetIndex is the target being worked on;
/// claiming it moves to the next one, and Claimed is set once the gold one is claimed.
/// </summary>
public class AchiveMent : IComparable<AchiveMent>
{
    public ACHIVEMENT_ID ID;
    public TaskType Type;
    public int ItemID;
    public int[] Targets;
    public int[] XpRewards;
    public int CurrentCount;
    public int TarrgetIndex;
    public bool Claimed;
    /// <summary>
    /// The highest target already reported to Google Play (-1 none).
    /// </summary>
    public int GoogleUnlockedIndex = -1;

    public AchiveMent(ACHIVEMENT_ID id, TaskType type, int itemId, int[] targets, int[] xpRewards)
    {
        ID = id;
        Type = type;
        ItemID = itemId;
        Targets = targets;
        XpRewards = xpRewards;
    }

    public int Target
    {
        get { return Targets[TarrgetIndex]; }
    }

    public int XpReward
    {
        get { return XpRewards[TarrgetIndex]; }
    }

    /// <summary>
    /// A gem for every medal after the first.
    /// </summary>
    public int GemReward
    {
        get { return TarrgetIndex == 0 ? 0 : 1; }
    }

    public bool CanClaim
    {
        get { return !Claimed && CurrentCount >= Target; }
    }

    /// <summary>
    /// Ready to claim first, then the ones under way, the claimed ones last.
    /// </summary>
    public int CompareTo(AchiveMent other)
    {
        int compare = rank().CompareTo(other.rank());
        if (compare == 0)
        {
            compare = ID.CompareTo(other.ID);
        }
        return compare;
    }

    int rank()
    {
        if (Claimed)
        {
            return 2;
        }
        return CanClaim ? 0 : 1;
    }
}
