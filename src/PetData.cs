/*
 * Holds one pet's type, growth stage, energy, life, last feed time and hunger state. getJson and
 * setJosn turn all of these into a JSON object and back. updateCurrentState counts down energy
 * from the feed time, and the pet turns hungry once energy runs out.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class PetData
{
	#region Variable Declaration

	/// <summary>
	/// Hunger time is 12 hours, written in minutes: 720.
	/// </summary>
	public static int xpToAddAfterFeed = 10;

	private Pet petType;
	private float energyLevel;
	private float petLife;
	private PetStage stage;
	private long feedTime;
	private PetState state = PetState.HUNGRY;
	public static int PetHungryTime = 12 * 60;

	#endregion Variable Declaration

	#region Private Methods

	/// <summary>
	/// With the default empty = true, every field keeps its default and the state is HUNGRY. With
	/// false, energy and life come from the type and stage the fields hold at that moment, which
	/// are still their enum defaults.
	/// </summary>
	public PetData(bool empty = true)
	{
		if (!empty)
		{
			energyLevel = getPetEnergyLevelInMinutes(petType, stage);
			petLife = getPetlifeInMinutes(petType, stage);
			state = PetState.HUNGRY;
		}
	}

	
	public PetData(Pet _petType)
	{
		petType = _petType;
		energyLevel = getPetEnergyLevelInMinutes(petType, stage);
		petLife = getPetlifeInMinutes(petType, stage);
		state = PetState.HUNGRY;
	}

	public JSONObject getJson()
	{
		JSONObject jsonObj = new JSONObject();
		jsonObj.Add("petType", new JSONNumber((int)petType));
		jsonObj.Add("egyLvl", new JSONNumber(energyLevel));
		jsonObj.Add("petLfe", new JSONNumber(petLife));
		jsonObj.Add("stage", new JSONNumber((int)stage));
		// The feed time is stored in milliseconds, the same unit that updateCurrentState compares
		// it with.
		jsonObj.Add("fTime", new JSONNumber(feedTime));
		jsonObj.Add("state", new JSONNumber((int)state));
		return jsonObj;
	}

	public void setJosn(JSONNode jn)
	{
		petType = (Pet)jn["petType"].AsInt;
		energyLevel = jn["egyLvl"].AsFloat;
		petLife = jn["petLfe"].AsFloat;
		stage = (PetStage)jn["stage"].AsInt;
		// The keys here must match those written in getJson.
		feedTime = jn["fTime"].AsLong;
		state = (PetState)jn["state"].AsInt;
	}

	#endregion Private Methods

	#region Getter Setter

	public PetState State
	{
		get { return state; }
		set { state = value; }
	}

	public long FeedTime
	{
		get { return feedTime; }
		set { feedTime = value; }
	}
	public PetStage Stage
	{
		get { return stage; }
		set { stage = value; }
	}

	public float PetLife
	{
		get { return petLife; }
		set { petLife = value; }
	}

	public float EnergyLevel
	{
		get { return energyLevel; }
		set { energyLevel = value; }
	}

	public Pet PetType
	{
		get { return petType; }
		set { petType = value; }
	}


	public void update()
	{
		updateCurrentState();
	}

	/// <summary>
	/// Feeding records the current time in milliseconds; updateCurrentState counts elapsed time
	/// from this point.
	/// </summary>
	public void resetFeedime()
	{
		feedTime = Util.getCurrentMillis(true);
	}
	#endregion Getter Setter

	#region Calculation Methods
	public void updateCurrentState()
	{
		// A pet that is already hungry is left unchanged, so its energy is not counted down.
		if(state != PetState.HUNGRY)
		{
			// Energy is the full 720 minutes less the minutes since feeding; fed 3 hours ago, it
			// is 540. After 12 hours it reaches 0 or less and the pet turns hungry.
			energyLevel = getPetEnergyLevelInMinutes(petType, stage) - (float)TimeSpan.FromMilliseconds(Util.getCurrentMillis(true) - feedTime).TotalMinutes;
			if (energyLevel <= 0)
			{
				state = PetState.HUNGRY;
			}
		}
		
	}

	public static float getPetlifeInMinutes(Pet pet, PetStage stage)
	{
		switch (pet)
		{
			case Pet.MEPKIN:
				switch (stage)
				{
					case PetStage.Stage_1: return 1 * 24 * 60f;
					case PetStage.Stage_2: return 1 * 24 * 60f;
				}
				// A MEPKIN at any stage other than 1 or 2 gets 60000 minutes; every other pet gets
				// 1440.
				return 1000 * 60;
		}
		return 1 * 24 * 60f;
	}

	public static float getPetEnergyLevelInMinutes(Pet pet, PetStage stage)
	{
		switch (pet)
		{
			case Pet.MEPKIN:
				switch (stage)
				{
					case PetStage.Stage_1: return PetHungryTime;
					case PetStage.Stage_2: return PetHungryTime;
				}
				return PetHungryTime;
		}
		return PetHungryTime;
	}
	#endregion Calculation Methods
}
