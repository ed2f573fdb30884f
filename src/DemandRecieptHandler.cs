/*
 * Tracks a list of demand receipts of one type, single or multiple, and a repeating timed job that
 * drives demand generation. The handler passes itself as the callback when it builds each Job.
 * start() discards any earlier receipts and rebuilds the list to the size allowed at the current
 * XP level. Depending on state, it also schedules the first job. jobCompleted() then keeps
 * renewing that job. State is saved and restored through SimpleJSON, and OnAfterDeserialize
 * re-registers the restored job with JobController and refreshes each receipt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DemandRecieptHandler  :JobCallbacks{

	private DEMAND_STATE state;
	private DemandRecieptType type;
	private bool generateAvailableSystemDemand;
	public List<DemandReciept> reciepts;
	private int demandGenerated = 0;
	private Job job;

	/// <summary>
	/// Static, so every handler shares it. The single-demand branch of OnAfterDeserialize
	/// overwrites it with rnd.Next(1, 3), which gives 1 or 2.
	/// </summary>
	public static int maxDemandsRandom = 3;

	public DemandRecieptHandler (DemandRecieptType _type,DEMAND_STATE _state) {
		this.type = _type;
		this.state = _state;
	}

	public DemandRecieptHandler()
	{
	}

	public DemandRecieptType Type {
		get {
			return this.type;
		}
	}

	/// <summary>
	/// Linear search by ID. Returns null when no receipt matches.
	/// </summary>
	public DemandReciept getDemandReciept(DemandRecieptID id){
		for(int i=0;i<reciepts.Count;i++){
			if(reciepts[i].DemandRecieptID == id) {
				return reciepts[i];
			}
		}
		return null;
	}


	public bool GenerateAvailableSystemDemand {
		get {
			return this.generateAvailableSystemDemand;
		}
		set {
			generateAvailableSystemDemand = value;
		}
	}

	/// <summary>
	/// Caps the list at seven. The new ID equals the current count, so with 3 receipts the next
	/// gets ID 3 and IDs stay equal to list indices.
	/// </summary>
	public void addDemandRecipet(){
		if(reciepts.Count < 7) {
			this.reciepts.Add (new DemandReciept ((DemandRecieptID)(this.reciepts.Count), type, DEMAND_STATE.DEMAND_IS_FREE));
		}
	}


	public int DemandsToBeGenerated {
		get {
			return this.demandGenerated;
		}
		set {
			demandGenerated = value;
		}
	}

	/// <summary>
	/// Skips receipts with no job. Because the comparison is strict, the earliest of several equal
	/// remaining times wins. Returns null when no receipt has a job.
	/// </summary>
	public DemandReciept getDemandWhichWillComeFirst(){
		DemandReciept reciept = null;
		long min = long.MaxValue;
		for(int i=0;i<reciepts.Count;i++) {
			if(reciepts[i].Job != null && reciepts[i].Job.RemainingTime < min) {
				reciept = reciepts[i];
				min = reciepts[i].Job.RemainingTime;
			}
		}
		return reciept;
	}


	/// <summary>
	/// Resets counters and replaces the receipt list before anything else, so start() always begins
	/// from a fresh list.
	/// </summary>
	public void start(){
		GenerateAvailableSystemDemand = true;
		DemandsToBeGenerated = 0;
		reciepts = new List<DemandReciept> ();

		// NOT_AVAILABLE waits the full generator delay, while COMPLETED schedules a zero-delay
		// job. Any other state schedules no job here.
		if (state == DEMAND_STATE.DEMAND_NOT_AVAILABLE) {
			this.state = DEMAND_STATE.DEMAND_IS_WORKING;

			this.job = new Job (Util.getCurrentMillis (true),DemandGenerationDetails.TIME_FOR_DEMAND_GENERATOR,this);
			JobController.getInstance ().addJob (job);
		} else if (state == DEMAND_STATE.DEMAND_COMPLETED) {

			this.state = DEMAND_STATE.DEMAND_IS_WORKING;

			this.job = new Job (Util.getCurrentMillis (true), 0, this);
			JobController.getInstance ().addJob (job);

		}

		// For single demand, only ID 0 starts COMPLETED. With a limit of 3, that gives 0 completed
		// and 1 and 2 free. Multiple demand starts its first two receipts completed.
		if (this.type == DemandRecieptType.SINGLE_DEMAND) {
			int maxSingleDemand = XP.Instance.GetXPDetails(XP.CurrentXP).MaxSingleDemandRecipets;
			for (int i = 0; i < maxSingleDemand; ++i) {
				if (i == 0) {
					this.reciepts.Add (new DemandReciept ((DemandRecieptID)(i), type, DEMAND_STATE.DEMAND_COMPLETED));
				} else {
					this.reciepts.Add (new DemandReciept ((DemandRecieptID)(i), type, DEMAND_STATE.DEMAND_IS_FREE));
				}
			}
		} else {
			int maxMultipleDemand = XP.Instance.GetXPDetails(XP.CurrentXP).MaxMultipleDemandRecipets;
			for(int i=0;i<maxMultipleDemand;++i) {
				if(i<2){
					this.reciepts.Add (new DemandReciept ((DemandRecieptID)(i), type, DEMAND_STATE.DEMAND_COMPLETED));

				}else{
					this.reciepts.Add (new DemandReciept ((DemandRecieptID)(i), type, DEMAND_STATE.DEMAND_IS_FREE));
				}
			}
		}
	}

	/// <summary>
	/// Renews the job only while working and while the map scene is active, and returns true in
	/// that case. Each renewal resets the generated count and re-enables system demand.
	/// </summary>
	public bool jobCompleted(){
		if (state == DEMAND_STATE.DEMAND_IS_WORKING && Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
			demandGenerated = 0;
			generateAvailableSystemDemand = true;
			job = new Job (Util.getCurrentMillis (true),DemandGenerationDetails.TIME_FOR_DEMAND_GENERATOR,this);
			JobController.getInstance ().addJob (job);
			return true;
		} else {
			return false;
		}
	}


	/// <summary>
	/// With a saved job, it rebinds the callback to this handler and re-adds the job. A multiple
	/// handler with no receipts asks DemandGenerationDetails to start multiple demand.
	/// </summary>
	public void OnAfterDeserialize(){
		if (this.job != null) {
			this.job.Callback = this;
			JobController.getInstance ().addJob (this.job);
			if (this.type == DemandRecieptType.MULTIPLE_DEMAND) {
				if (this.reciepts != null) {
					for (int i = 0; i < this.reciepts.Count; ++i) {
						this.reciepts [i].OnAfterDeserialize ();
					}
				} else {
					DemandGenerationDetails.getInstance ().startMultipleDemand (false);
				}
			} else {
				System.Random rnd = new System.Random ();
				DemandRecieptHandler.maxDemandsRandom = rnd.Next (1, 3);
				if (this.reciepts != null) {
					for (int i = 0; i < this.reciepts.Count; ++i) {
						this.reciepts [i].OnAfterDeserialize (DemandRecieptHandler.maxDemandsRandom);
					}
				}
			}
		} else {
			// Without a saved job, a new full-delay job is created. The single branch uses a local
			// value from Range(0, 3), which is 0, 1 or 2 and is not stored in the static field.
			this.job = new Job (Util.getCurrentMillis (true), DemandGenerationDetails.TIME_FOR_DEMAND_GENERATOR, this);
			JobController.getInstance ().addJob (this.job);
			if (this.type == DemandRecieptType.MULTIPLE_DEMAND) {
				if (this.reciepts != null) {
					for (int i = 0; i < this.reciepts.Count; ++i) {
						this.reciepts [i].OnAfterDeserialize ();
					}
				}
			} else {
				int maxDemandsRandom = UnityEngine.Random.Range (0, 3);
				if (this.reciepts != null) {
					for (int i = 0; i < this.reciepts.Count; ++i) {
						this.reciepts [i].OnAfterDeserialize (maxDemandsRandom);
					}
				}
			}

		}
	}

	public void OnBeforeSerialize(){
	}

	/// <summary>
	/// The job is rebuilt only when its node exists and has text. The receipt list stays null when
	/// the array is empty or absent.
	/// </summary>
	public static DemandRecieptHandler set_JsonObject(string jsonStr) {
		var rootJson = SimpleJSON.JSONNode.Parse (jsonStr);
		DemandRecieptHandler drh = new DemandRecieptHandler ();
		int intVal;
		intVal = rootJson ["DEMAND_STATE"].AsInt;
		drh.state = (DEMAND_STATE)intVal;

		intVal = rootJson ["DemandRecieptType"].AsInt;
		drh.type = (DemandRecieptType)intVal;

		drh.generateAvailableSystemDemand = rootJson["generateAvailableSystemDemand"].AsBool;
		drh.demandGenerated = rootJson["demandGenerated"].AsInt;

		SimpleJSON.JSONNode jobNode = rootJson["job"];
		if(jobNode != null && jobNode.ToString().Length > 0) {
			Job job = new Job();
			drh.job = job.set_JSON_Object_Job(jobNode.ToString());
		}

		SimpleJSON.JSONArray jsonArray = rootJson ["DemandReciept"].AsArray;
		if (jsonArray != null && jsonArray.Count > 0) {
			drh.reciepts = new List<DemandReciept> ();
			for (int i = 0; i < jsonArray.Count; i++) {
				DemandReciept demandReciept = DemandReciept.set_DemandRecieptJsonObject (jsonArray [i].ToString ());
				drh.reciepts.Add (demandReciept);
			}
		}
		return drh;
	}

	public SimpleJSON.JSONObject get_DemandReciptHandlerJsonObject() {
		SimpleJSON.JSONObject jsonObject = new SimpleJSON.JSONObject ();
		jsonObject.Add ("DEMAND_STATE", new SimpleJSON.JSONNumber ((int)this.state));
		jsonObject.Add ("DemandRecieptType", new SimpleJSON.JSONNumber ((int)this.type));
		jsonObject.Add ("generateAvailableSystemDemand", new SimpleJSON.JSONBool(this.generateAvailableSystemDemand));

		// The "DemandReciept" key is written only for a non-null list. set_JsonObject then reads
		// an absent key back as a null list.
		if (this.reciepts != null) {
			SimpleJSON.JSONArray jsonArray = new SimpleJSON.JSONArray ();
			for (int i = 0; i < (this.reciepts.Count); ++i) {
				DemandReciept demandReciept = this.reciepts [i];
				jsonArray.Add (demandReciept.get_DemandRecieptJsonObject ());
			}
			jsonObject.Add("DemandReciept",jsonArray);
		}
		jsonObject.Add("demandGenerated",new SimpleJSON.JSONNumber(this.demandGenerated));
		jsonObject.Add("job",this.job.getJson());
		return jsonObject;
	}

}
