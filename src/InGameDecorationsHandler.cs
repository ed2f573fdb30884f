/*
 * Shows or hides the scene objects for in-game decoratives according to what has been bought. The
 * one instance stores itself as the static Instance in Awake. Start then activates each entry in
 * decoratives whose type is in InGameDecoratives.Instance.alreadyPurchasedDecoratives and
 * deactivates every other entry. The per-type methods switch the objects of a single type on or
 * off later, for example right after a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameDecorationsHandler : MonoBehaviour {

    public static int InGameDecorationsUnlcokLevel=10;
    [System.Serializable]
    public struct IGDecorative{
        public INGAME_DECORATIVE_TYPE type;
        public GameObject decorativeObj;
        public List<Transform> effectPostions;
    }
    private static InGameDecorationsHandler instance;
    public List<IGDecorative> decoratives;
    public void EnableDecorativesPurchsed()
    {
        for(int i=0;i<decoratives.Count ;i++)
        {
           
              // Every entry is set explicitly on or off, so objects left active in the scene are
              // hidden unless they have been bought.
              if (InGameDecoratives.Instance.alreadyPurchasedDecoratives.Contains(decoratives[i].type))
              {
                  decoratives[i].decorativeObj.SetActive(true);
              }
              else
              {

                  decoratives[i].decorativeObj.SetActive(false);
              }
        }
    }
    /// <summary>
    /// Activates every entry matching the type. A type with no matching entry does nothing.
    /// </summary>
    public void EnableDecorativesPurchsed(INGAME_DECORATIVE_TYPE type)
    {
        for (int i = 0; i < decoratives.Count; i++)
        {
            if (type == decoratives[i].type)
            {
                decoratives[i].decorativeObj.SetActive(true);
                // The click sound is stopped and the ready sound played once per effect position,
                // so an entry with no positions shows no effect and plays no sound.
                for (int j = 0; j < decoratives[i].effectPostions.Count; j++)
                {
                    Singleton<SupermallEngine>.Instance.showUIEffect(decoratives[i].effectPostions[j].position, 0);
                    SoundManager.Stop(SOUND.BTN_CLICK);
                    SoundManager.Play(SOUND.ITEM_READY);
                }
            }
            
        }
    }
    public void DisableDecorativesPurchsed(INGAME_DECORATIVE_TYPE type)
    {
        for (int i = 0; i < decoratives.Count; i++)
        {

            if (type == decoratives[i].type)
            {
                decoratives[i].decorativeObj.SetActive(false);
            }
        }
    }
    public static InGameDecorationsHandler Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        // A later Awake overwrites this, so Instance refers to the most recently awakened handler.
        instance = this;
    }

    void Start()
    {
        EnableDecorativesPurchsed();
    }

}
