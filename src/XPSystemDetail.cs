/*
 * Stores one experience level's gameplay settings, which are passed once through the constructor
 * and read back through getters: customer ids and replacements, sale and demand limits, shelves,
 * rewards, timing, and nested customer generation parameters. Only SubXp and
 * MaxItemForDemandGeneration can change after construction. The nested structs are value types, so
 * each getter hands out a copy, while the arrays and the list are returned as the same shared
 * references.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPSystemDetail
{

    int _BARN_CAPACITY, _XP, _SubXp;
    /// <summary>
    /// This field is public and CustomersId returns it directly, so callers share this array and
    /// may change it. Its length is the level's customer count.
    /// </summary>
    public int[] _CustomersId;
    List<int[]> _CustomerReplace;
    int _MaxItemForSale, maxItemForDemandGeneration, _MaxSingleDemandRecipets, _MaxMultipleDemandRecipets;
    int _NoOfShlefForXp;
    int _TotalXpForGamePlay;
    public int[] m_customersunlocked;
    int countShelveUnlcoked;
    int _PerfectionReward;
    float _SubOfSubXP;
    float _Time;
    int _MaxProductPerCustomer;
    /// <summary>
    /// Being a struct, this is copied on assignment and whenever its getter is read.
    /// </summary>
    CustomerGenerationParameters _CustomerGenerationParameters;



    /// <summary>
    /// Assigns each argument to its field as given, with no validation or copying.
    /// maxItemForDemandGeneration is not among them and stays 0 until its setter runs.
    /// </summary>
    public XPSystemDetail(int xp, int supXp, int[] customersId, List<int[]> customerReplace, int maxItemForSale, int noOfShlefForXp, int perfectionReward, float subOfSubXP, int totalXpforgameplay, float time, int maxProductPerCustomer, CustomerGenerationParameters customerGenerationParameters, int barnCapacity, int maxSingleDemandRecipets, int maxMultipleDemandRecipets, int[] unlockedcustomers, int newShelvesUnlocked)
    {
        _XP = xp;
        _BARN_CAPACITY = barnCapacity;
        _SubXp = supXp;
        _CustomersId = customersId;
        _CustomerReplace = customerReplace;
        _MaxItemForSale = maxItemForSale;
        _NoOfShlefForXp = noOfShlefForXp;
        _TotalXpForGamePlay = totalXpforgameplay;
        _PerfectionReward = perfectionReward;
        _SubOfSubXP = subOfSubXP;
        _Time = time;
        _MaxProductPerCustomer = maxProductPerCustomer;
        _CustomerGenerationParameters = customerGenerationParameters;
        _MaxSingleDemandRecipets = maxSingleDemandRecipets;
        _MaxMultipleDemandRecipets = maxMultipleDemandRecipets;
        m_customersunlocked = unlockedcustomers;
        countShelveUnlcoked = newShelvesUnlocked;
    }



    public int BARN_CAPACITY
    {
        get
        {
            return XP.getCurrentBarnCapacity();
        }
    }

    public int CURRENT_XP
    {
        get
        {
            return _XP;
        }

    }
    public int SubXp
    {
        get
        {
            return _SubXp;
        }
    }
    /// <summary>
    /// Overwrites the sub-XP given at construction, and nothing checks the new value's range.
    /// </summary>
    public void setSubXp(int value)
    {
        _SubXp = value;
    }

    public int[] CustomersId
    {
        get
        {
            return _CustomersId;
        }
    }

    /// <summary>
    /// Derived from the id array's length, so three ids give 3. This throws NullReferenceException
    /// if the array was passed as null.
    /// </summary>
    public int MaxCustomer
    {
        get
        {
            return _CustomersId.Length;
        }
    }

    public List<int[]> CustomerReplace
    {
        get
        {
            return _CustomerReplace;
        }
    }

    public int MaxItemForSale
    {
        get
        {
            return _MaxItemForSale;
        }
    }

    /// <summary>
    /// Apart from SubXp, this is the only value with a public way to change it, and it reads 0
    /// until assigned.
    /// </summary>
    public int MaxItemForDemandGeneration
    {
        get
        {
            return maxItemForDemandGeneration;
        }
        set
        {
            maxItemForDemandGeneration = value;
        }
    }

    public int MaxSingleDemandRecipets
    {
        get
        {
            return _MaxSingleDemandRecipets;
        }
    }

    public int MaxMultipleDemandRecipets
    {
        get
        {
            return _MaxMultipleDemandRecipets;
        }
    }

    public int NoOfShlefForXp
    {
        get
        {
            return _NoOfShlefForXp;
        }
    }

    public int TotalXpForGamePlay
    {
        get
        {
            return _TotalXpForGamePlay;
        }
    }

    public int[] Customersunlocked
    {
        get
        {
            return m_customersunlocked;
        }
    }
    public int CountShelveUnlcoked
    {
        get
        {
            return countShelveUnlcoked;
        }
    }


    public int PerfectionReward
    {
        get
        {
            return _PerfectionReward;
        }

    }

    public float SubOfSubXP
    {
        get
        {
            return _SubOfSubXP;
        }
    }

    public float Time
    {
        get
        {
            return _Time;
        }
    }

    public int MaxProductPerCustomer
    {
        get
        {
            return _MaxProductPerCustomer;
        }
    }
    public CustomerGenerationParameters CustomerGenerationParameter
    {
        get
        {
            return _CustomerGenerationParameters;
        }
    }
}
/// <summary>
/// Pairs the delay settings with the task-count settings, both read-only after construction.
/// default(CustomerGenerationParameters) leaves all values zero.
/// </summary>
public struct CustomerGenerationParameters
    {
    TimeParameters pTimeParametes;
    Taskparams pTaskParams;


    public CustomerGenerationParameters(TimeParameters timeParametes, Taskparams taskParams)
    {
        pTimeParametes = timeParametes;
        pTaskParams = taskParams;
    }

    public TimeParameters TimeParametes
    {
        get
        {
            return pTimeParametes;
        }
    }

    public Taskparams TaskParams
    {
        get
        {
            return pTaskParams;
        }
    }
}

/// <summary>
/// Holds the short and long delays exactly as given, and nothing enforces that the short one is
/// smaller.
/// </summary>
public struct TimeParameters
{
    float pShortDelay;
    float pLongDelay;

    public TimeParameters(float shortDelay, float longDelay)
    {
        pShortDelay = shortDelay;
        pLongDelay = longDelay;
    }

    public float ShortDelay
    {
        get
        {
            return pShortDelay;
        }

    }

    public float LongDelay
    {
        get
        {
            return pLongDelay;
        }

    }
}

public struct Taskparams
{
    int pMinTasks;
    int pMaxTasks;

    /// <summary>
    /// Stores the maximum one higher than passed, so (2, 4) gives MinTasks 2 and MaxTasks 5, a
    /// half-open range covering 2 to 4. Passing int.MaxValue overflows to int.MinValue in unchecked
    /// code.
    /// </summary>
    public Taskparams(int minTasks, int maxTasks)
    {
        pMinTasks = minTasks;
        pMaxTasks = maxTasks + 1;
    }

    public int MinTasks
    {
        get
        {
            return pMinTasks;
        }
    }

    public int MaxTasks
    {
        get
        {
            return pMaxTasks;
        }
    }
}
