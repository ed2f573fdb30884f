/*
 * Keeps a running popularity average in static fields. Each SetPopularity call adds a score to a
 * total, counts one more sample, and stores the total divided by the count as the current level
 * popularity. Start sets the first component as Instance and resets all three values, so every
 * scene begins at an average of 100 over one sample.
 */
using UnityEngine;

public class CustomerGenerationDetails : MonoBehaviour
{
    public static CustomerGenerationDetails Instance;

    public CustomerDetails customerDetails;

    public static int PopularityIndex
    {
        get
        {
            return popularityIndex;
        }
        set
        {
            popularityIndex = value;
        }
    }
    public static int popularityIndex = 1;
    static int totalPopularity = 100;
    static int currentPopularityForLevel = 100;
    public static void SetPopularity(int popularity)
    {   
        // The count starts at 1 to cover the seed total of 100. For example, SetPopularity(70)
        // gives a total of 170 over 2 samples, so the current popularity becomes 85.
        popularityIndex++;
        totalPopularity = totalPopularity + Mathf.RoundToInt(popularity);
                     
        bool increase = true;
        bool decrease = true;

        // Scores below 100 raise the increase flag, and 100 or more raise the decrease flag.
        // UpdatePopularity gets these flags only during play.
        if(Mathf.RoundToInt(popularity) < 100)
        {
            increase = true;
            decrease = false;
        }
        else
        {
            increase = false;
            decrease = true;
        }

        if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
        {
            // While happy hour is active, the total is rewritten so the average comes out at
            // exactly 100.
            totalPopularity = popularityIndex * 100;
        }
        // Both operands are ints, so the division truncates before RoundToInt runs.
        CurrentPopularityForLevel = Mathf.RoundToInt((totalPopularity / popularityIndex));

		if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
		{
            UpdatePopularity.SetPopularity(increase, decrease);
	    }
    }
    public static int CurrentPopularityForLevel
    {
        get
        {
            return currentPopularityForLevel;
        }
        set
        {
            currentPopularityForLevel = value;
        }
    }

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        popularityIndex = 1;
        totalPopularity = 100;
        currentPopularityForLevel = 100;
    }
}
