/*
 * Runs the match's power-ups: at game start it shows the booster panel, turns on the start-of-game
 * boosters the player has unlocked, and schedules one random in-game pickup. Each PowerUPDetail in
 * powerUps ties a POWERUP_TYPE to a powerUP component, and every lookup takes the first entry
 * whose type matches. Booster buttons call the int overload of EnablePowerUP, which charges gems
 * once the speed-shoe help has been shown and then starts the matching powerUP. CreatePowerUP
 * spawns the pickup prefab on a random spawn tile after rewriting the rolled type by unlock state,
 * cashier purchase, tutorial progress, day and a VIP rate limit.
 */
using UnityEngine;
using System.Collections.Generic;
public class PowerUpHandler : MonoBehaviour
{

    public  static  int VIP_COIN_REWARD = 100;
    public static int INGAME_POWERUP_UNLOCK_LEVEL = 2;
    public static float HERO_SPEED_ADDER = 2.5f;
    public static float Boost_Delta = 0.03f;

	public bool VIPCUSTOMER_Generated;

   /// <summary>
   /// Tiles where CreatePowerUP may place the pickup. The list needs at least one tile, because an
   /// empty list makes the index lookup there throw.
   /// </summary>
   public
    List<Tile> spawnPoints;
	public  List<PowerUPDetail> powerUps;
	public GameObject boosterUI;
	public GameObject happyHourUI;
	public  GameObject ingamePowerUp;

	public  static int BoosterCost=1;

	/// <summary>
	/// Awake sets this to the most recently woken handler. Instance returns null before any Awake
	/// has run.
	/// </summary>
	private static PowerUpHandler instance;
	InGamePowerUp powerUPGenerated;

	void Awake()
	{
		instance = this;
	}
	public static PowerUpHandler Instance
	{
		get
		{
			return instance;
		}
	}
	public void StartGameClicked()
	{
        
        if (Singleton<FtueManager>.Instance.isHelpComplete())
        {

            // The booster panel appears only from day 2 on and only once the booster is unlocked
            // at the current XP. Otherwise both panels keep whatever state they already had.
            if (Singleton<GiftManager>.Instance.isBoosterUnlocked(XP.CurrentXP) && XP.CurrentDAY>1)
            {
                boosterUI.SetActive(true);
                happyHourUI.SetActive(false);
                for (int i = 0; i < powerUps.Count; i++)
                {
                    PowerUPDetail item = powerUps[i];
                    // Only these three types are shown or hidden by their per-type unlock. Entries
                    // of any other type are left as they are.
                    if (item.type == POWERUP_TYPE.TYPE_HAPPYHOUR || item.type == POWERUP_TYPE.TYPE_IMMUNITY || item.type == POWERUP_TYPE.TYPE_SKATE)   // skate and hp  can activate at the start of the game
                        if (Singleton<GiftManager>.Instance.isBoosterUnlocked(item.type, XP.CurrentXP))
                        {
                            item.powerup.gameObject.SetActive(true);
                        }
                        else
                        {
                            item.powerup.gameObject.SetActive(false);
                        }
                }
            }
            // Random.Range with int arguments excludes the maximum, so the pickup appears 10 to 19
            // seconds after start. Each call schedules it once.
            if (XP.CurrentXP >= INGAME_POWERUP_UNLOCK_LEVEL && Singleton<FtueManager>.Instance.HelpShownForSpeedShoe)
                Invoke("CreatePowerUP", UnityEngine.Random.Range(10, 20));
                     
        }
       

        


    }

    public void DisablePowers()
    {
        boosterUI.SetActive(false);
        happyHourUI.SetActive(false);

        for (int i = 0; i < powerUps.Count; i++)
        {
            
            // Every entry is stopped and then hidden, whether or not it was running.
            powerUps[i].powerup.stopPowerUP();
            powerUps[i].powerup.gameObject.SetActive(false);
        }

    }
	public void RestartClicked()
	{


		boosterUI.SetActive(false);
		happyHourUI.SetActive(false);

	}
    public 
	void EnablePowerUP(int type)
	{

        // Type 0 is refused while the AutoFiller is filling.
        if (type == 0)
            if (Singleton<AutoFiller>.Instance.IsFilling())
                return;

        // Boosters are free until the speed-shoe help has been shown, and type 2 is always free.
        // Otherwise BoosterCost gems are taken, and with too few gems nothing happens.
        // BoosterUsedCount grows even when the typed overload returns early because that power-up
        // is already on.
        if (!Singleton<FtueManager>.Instance.HelpShownForSpeedShoe || type == 2)
		{
            EnablePowerUP((POWERUP_TYPE)type, null);
            Game.GameData.BoosterUsedCount++;

        }
		else if (XP.Gems >= BoosterCost)
		{

            XP.Gems -= BoosterCost;
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key,BoosterCost,"Booster");
            EnablePowerUP((POWERUP_TYPE)type, null);
            Game.GameData.BoosterUsedCount++;

        }
		
		
	} 

	/// <summary>
	/// Does nothing if the type is already running. Otherwise it starts only the first matching
	/// entry and passes _transform through; the button path passes null.
	/// </summary>
	public void EnablePowerUP(POWERUP_TYPE type,Transform _transform)
    {

		if (isPowerUPEnabled (type))
			return;
		for (int i = 0; i < powerUps.Count; i++)
		{
			if(type==powerUps[i].type)
			{
				
				powerUps[i].powerup.startPowerUP(_transform);
				break;
            
				
			}

		}


    }

    /// <summary>
    /// Reports the state of the first entry of this type. A type with no entry counts as off.
    /// </summary>
    public bool isPowerUPEnabled(POWERUP_TYPE type)
    {
        for (int i = 0; i < powerUps.Count; i++)
        {
            if (type == powerUps[i].type)
            {
                return powerUps[i].powerup.Enabled;
            }

        }

        return false;
    }
	public powerUP getPowerup(POWERUP_TYPE type)
	{
		for (int i = 0; i < powerUps.Count; i++)
		{
			if(type==powerUps[i].type)
			{
				return powerUps[i].powerup;
			}
		}
       return null;
	}


	public InGamePowerUp PowerUPGenerated
	{
		get
		{
			return powerUPGenerated;
		}
		set
		{
			powerUPGenerated = value;
		}
	}
	public void CreatePowerUP()
	{
        if (Singleton<FtueManager>.Instance.VipGeneratedTime== 0)
        {
            Singleton<FtueManager>.Instance.VipGeneratedTime = Util.getCurrentMillis(true);
        }
        
        GameObject obj = Instantiate(ingamePowerUp);
		PowerUPGenerated = obj.GetComponent<InGamePowerUp>();

		// The int overload of Random.Range gives 2 to 8, so enum values 0 and 1 are never rolled
		// here.
		POWERUP_TYPE type = (POWERUP_TYPE)UnityEngine.Random.Range(2,9);
        


        // The rolled type is rewritten in order. A start-of-game booster that is locked or already
        // running falls back to autocollect. Gem pickups become item pickups, and a VIP over its
        // limit becomes autocollect. Autocollect becomes item collection once the cashier is
        // bought.
        if (type== POWERUP_TYPE.TYPE_HAPPYHOUR || type == POWERUP_TYPE.TYPE_SKATE || type == POWERUP_TYPE.TYPE_IMMUNITY)
        {   
            // if decided booster is not unlocked or already enabled at that time
            if (!Singleton<GiftManager>.Instance.isBoosterUnlocked(type, XP.CurrentXP) || Instance.isPowerUPEnabled(type))
            {
                type = POWERUP_TYPE.TYPE_AUTOCOLLECT;       // generate autocollect
            }
        }
		else if (type == POWERUP_TYPE.TYPE_COLLECT_GEM)
        {
           
            type=POWERUP_TYPE.TYPE_COLLECT_ITEM;
        }
		else if(type== POWERUP_TYPE.TYPE_VIP_CUSTOMER)
        {
			if(!canGenerateVip())
			{
				type=POWERUP_TYPE.TYPE_AUTOCOLLECT;
			}
        }
        else if(type == POWERUP_TYPE.TYPE_AUTOCOLLECT)
        {
            if (Singleton<FtueManager>.Instance.CashierBaught)

            {
                type = POWERUP_TYPE.TYPE_COLLECT_ITEM;
            }
        }

        // This second cashier check, through CashierHandler, also catches a VIP that fell back to
        // autocollect above.
        if (type == POWERUP_TYPE.TYPE_AUTOCOLLECT && Singleton<CashierHandler>.Instance.isCashierBaught())
        {
            type = POWERUP_TYPE.TYPE_COLLECT_ITEM;
        }
        // These two checks override everything above. Before the power-up help has been shown the
        // pickup is always autocollect, and on day 4 it is always the game boost.
        if (!Singleton<FtueManager>.Instance.HelpShownForPowerUp)
        {
            type= POWERUP_TYPE.TYPE_AUTOCOLLECT;
        }
       else if (XP.CurrentDAY == 4)
        {
            type = POWERUP_TYPE.TYPE_GAME_BOOST;                
        }

        
        PowerUPGenerated.setData(0, true, type);
        // Random.Range(0, Count) never returns Count, so the index always names an existing tile.
        int index = UnityEngine.Random.Range(0,spawnPoints.Count ); // rnadom position
		PowerUPGenerated.transform.position=spawnPoints[index].transform.position;
		PowerUPGenerated.tile = spawnPoints[index];
	}

	/// <summary>
	/// Allows VIP customers from day 5, at most two within 24 hours (86,400,000 ms) of
	/// VipGeneratedTime. Example: count 0 gives true and becomes 1, count 1 gives true and becomes
	/// 2, and count 2 gives false until the window passes. After that the window restarts now with
	/// count 1 and the call returns true.
	/// </summary>
	private bool canGenerateVip()
	{
		if (XP.CurrentDAY < 5)
			return false;
		if (Util.getCurrentMillis(true) - Singleton<FtueManager> .Instance.VipGeneratedTime < 86400 * 1000)
            {
			
			if (Singleton<FtueManager>.Instance.VipGeneratedCount < 2)
			{
				Singleton<FtueManager>.Instance.VipGeneratedCount++;
				return true;
			}
	}
		else
		{
            Singleton<FtueManager>.Instance.VipGeneratedCount = 1;
            Singleton<FtueManager>.Instance.VipGeneratedTime = Util.getCurrentMillis(true);
			return true;

		}

		return false;
	}
    
}
