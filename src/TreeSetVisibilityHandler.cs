/*
 * After loading finishes, turns on the animators of a random share of the child tree groups, with
 * the share set by the player's XP. Start waits for loading to complete, picks a percentage,
 * shuffles the child TreeSetControllers and flags the first ones in the shuffled order.
 */
using UnityEngine;
using System.Collections;

public class TreeSetVisibilityHandler : MonoBehaviour
{
    private static TreeSetVisibilityHandler instance;
    private TreeSetController[] treeSets;

    public int treeAnimationPercentage;

    private IEnumerator Start()
    {
        instance = this;

        while (!LoadingGame.loadingComplete)
        {
            yield return null;
        }

        treeAnimationPercentage = getTreesetPercentage();

        treeSets = GetComponentsInChildren<TreeSetController>();
        // Integer division rounds down: 25% of 10 groups is 250/100 = 2, and 5% of 10 is 0, so no
        // group animates.
        int totalTreesToAnimate = (treeAnimationPercentage * treeSets.Length)/100;

        reshuffle(treeSets);
        
        for (int i = 0; i < treeSets.Length && totalTreesToAnimate > 0; i++)
        {
            treeSets[i].isAnimatorsEnabled = true;
            totalTreesToAnimate--;
        }
    }
    
    /// <summary>
    /// Shuffles the array in place with Fisher–Yates. Random.Range with ints excludes the upper
    /// bound, so r runs from t2 to the last index, and an item may stay where it is.
    /// </summary>
    private void reshuffle(TreeSetController[] texts)
    {
        TreeSetController t;

        for (int t2 = 0; t2 < texts.Length; t2++)
        {
            t = texts[t2];

            int r = UnityEngine.Random.Range(t2, texts.Length);
            texts[t2] = texts[r];
            texts[r] = t;
        }
    }

    public static TreeSetVisibilityHandler Instance
    {
        get { return instance; }
    }

    private static int getTreesetPercentage()
	{
		// XP in the bands from above 0 up to 25 gives 25, and above 25 up to 40 gives 50. Anything
		// outside the listed ranges, including 0 or less and above 40, gives 5.
		if(XP.CurrentXP > 0 && XP.CurrentXP <= 5)
		{
			return 25;
		}
		else if(XP.CurrentXP > 5 && XP.CurrentXP <= 10)
		{
			return 25;
		}
		else if(XP.CurrentXP > 10 && XP.CurrentXP <= 15)
		{
			return 25;
		}
		else if(XP.CurrentXP > 15 && XP.CurrentXP <= 25)
		{
			return 25;
		}
		else if(XP.CurrentXP > 25 && XP.CurrentXP <= 30)
		{
			return 50;
		}
		else if(XP.CurrentXP > 30 && XP.CurrentXP <= 35)
		{
			return 50;
		}
		else if(XP.CurrentXP > 35 && XP.CurrentXP <= 40)
		{
			return 50;
		}
		else
		{
			return 5;
		}
	}
}
