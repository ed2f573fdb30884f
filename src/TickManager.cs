/*
 * Places numbered tick markers above game objects as a first-in, first-out queue. AddTick takes a
 * marker from the pool, attaches it to a target object and appends it. RemoveTick returns the
 * oldest marker to the pool. After each change, the markers are renumbered by queue position and
 * moved above their targets, shifted right once for each earlier marker on the same target.
 * RemoveAllTick returns every marker to the pool and empties the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;
public class TickManager : Singleton<TickManager>
{
	public GameObject tick;
	/// <summary>
	/// Queue order: index 0 is the oldest tick and shows the number 1.
	/// </summary>
	List<Ticker> tickHolder = new List<Ticker>();
	float padding_X = 0.1f;
	float padding_Y = 0.5f;

	public Ticker FirstTick {
		get {
			if (tickHolder.Count > 0) {
				return tickHolder [0];	
			}
			return null;
		}
	}

	public Ticker LastTick {
		get {
			if (tickHolder.Count > 0) {
				return tickHolder [tickHolder.Count - 1];	
			}
			return null;
		}
	}

	public bool AddTick (GameObject tickparent)
	{
		Ticker tickerObject = Singleton<GameObjectPooling>.Instance.getTickerObject ();
		tickerObject.TickParent = tickparent;
		tickerObject.transform.SetParent (this.transform, false);
		// Two existing ticks on this parent place the new one 0.2 right and 0.5 above the parent's
		// position. The loop below then recomputes positions for all ticks.
		List<Ticker> matchedTickers = tickHolder.FindAll (x =>x.TickParent==tickparent);
		Vector3 screenPos = tickparent.transform.position;
		float paddingForX = 0;
		screenPos.y += padding_Y;
		for (int i = 0; i < matchedTickers.Count; i++) {
			paddingForX +=padding_X;
		}
		screenPos.x +=paddingForX;

		tickerObject.transform.position = screenPos;
		tickerObject.transform.localScale =Vector3.one;
		tickHolder.Add (tickerObject);
		tickerObject.gameObject.SetActive (true);
		for (int i = 0; i < tickHolder.Count; i++) {
			Ticker ticker = tickHolder [i];
			ticker.text.text = string.Empty + (i + 1);
			ticker.text.font = Localise.getFont ();
			Vector3 screenPos2 = ticker.TickParent.transform.position;
			// Only earlier ticks with this parent are counted, so ticks on parents A, B, A get x
			// offsets 0, 0 and 0.1.
			int commonObjectCount = getCountOfSameObjects (i, ticker);
			float paddingForX2 = commonObjectCount * padding_X;
			screenPos2.y += padding_Y;
			screenPos2.x += paddingForX2;
			tickHolder [i].transform.position = screenPos2;
			tickHolder [i].transform.parent = this.transform;
			tickHolder [i].transform.localScale = Vector3.one;
		} 
		for (int i = 0; i < tickHolder.Count; i++) {
			Ticker ticker = tickHolder [i];
			// Tick i gets index Count - i, so the first tick receives the highest sibling index.
			ticker.transform.SetSiblingIndex (tickHolder.Count - i);
		}
		return true;
	}

	public bool isLastTickAvailable(string name) {
		if (containsTickWithName (name)) {
			return true;
		}
		return false;
	}

	public bool containsTickWithName(String name){
		for (int i = 0; i < tickHolder.Count; i++) {
			// This is a substring match on the parent's name.
			if (tickHolder [i].TickParent.name.Contains (name)) {
				return true;
			}
		}
		return false;
	}

	private int getCountOfSameObjects (int index, Ticker ticker)
	{
		int count = 0;
		for (int i = 0; i < index; i++) {
			if (tickHolder [i].TickParent == ticker.TickParent) {
				count++;
			}
		}
		return count;
	}

	public void RemoveTick ()
	{
		// Removes the oldest tick; on an empty queue nothing happens.
		if (tickHolder.Count > 0) {
			Singleton<GameObjectPooling>.Instance.addBackToTickerPool (tickHolder [0]);
			tickHolder.RemoveAt (0);
		}
		for (int i = 0; i < tickHolder.Count; i++) {
			Ticker ticker = tickHolder [i];
			ticker.text.text = string.Empty + (i + 1);
			ticker.text.font = Localise.getFont ();
			// A destroyed parent tests false here, so that tick is renumbered but not moved.
			if (ticker.TickParent) {
				Vector3 screenPos = ticker.TickParent.transform.position;
				int commonObjectCount = getCountOfSameObjects (i, ticker);
				float paddingForX = commonObjectCount * padding_X;
				screenPos.y += padding_Y;
				screenPos.x += paddingForX;
				tickHolder [i].transform.position = screenPos;
				tickHolder [i].transform.parent = this.transform;
				tickHolder [i].transform.localScale = Vector3.one;
			}
		}
	}
	public void RemoveAllTick(){
		if(tickHolder.Count > 0){
			for (int i = 0; i < tickHolder.Count; i++) {
				Singleton<GameObjectPooling>.Instance.addBackToTickerPool (tickHolder [i]);
			}
			tickHolder.Clear ();
		}
	}

}
public class Ticker : MonoBehaviour
{
	GameObject tickParent;
	public Text text;

	public GameObject TickParent {
		get {
			return tickParent;
		}
		set {
			tickParent = value;
		}
	}

}
