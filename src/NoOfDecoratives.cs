/*
 * Holds a level threshold and a count, set by the constructor and exposed read-only.
 */
using System;

[Serializable]
public struct NoOfDecoratives
{
    int pLevel;
    int pCount;
    public NoOfDecoratives(int level,int count)
    {
        pLevel = level;
        pCount = count;
    }
    public int Level
    {
        get{return pLevel;}
    }

    public int Count
    {
        get{return pCount;}
    }
}
