/*
 * Holds the player's progression and currency as statics behind a lazily created singleton that
 * exposes the per-level table. Coins and gems are stored multiplied by CurrencyEncripter and
 * divided back out by their getters, so callers read and write plain amounts, while the setters
 * refresh the HUD only on decreases. The barn tier index drives three switch tables for capacity,
 * block cost and gem cost, which upgradeBarn checks and spends before it advances the index.
 * UpgradeXP compares sub-level progress against GameEngine.xpDetails, advances one level, swaps in
 * that level's row through GetXPDetails and triggers the effects and the popup, and
 * getCurrentlyUnlockedCustomers merges customer ids from every reached row.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

/// <summary>
/// Instance members work on the xpDetails table; everything else is static, so coins, gems, level
/// and barn state are shared regardless of which object is used.
/// </summary>
public class XP
{
	/// <summary>
	/// Created on the first read of Instance and never reassigned here, so every caller going
	/// through Instance sees the same table.
	/// </summary>
	private static XP instance;

	public static XP Instance {
		get {
			if (instance == null)
				instance = new XP ();
			return instance;
		}
	}

	/// <summary>
	/// One row per level, listed in ascending CURRENT_XP order. getCurrentlyUnlockedCustomers stops
	/// at the first row above the requested level, so a row placed out of order would hide the
	/// customers of every later row. updateXpDetails overwrites each row's sub-XP by array
	/// position, not by level.
	/// </summary>
	public XPSystemDetail[] xpDetails = new XPSystemDetail[] {
		new XPSystemDetail (1, 20, new int[] { 1, 2, 3 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 18, 4, 5, 0f, 3, 30f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 10f), new Taskparams (4, 5)), 1000, 3, 2, null, 0),
		new XPSystemDetail (2, 15, new int[] { 1, 2, 3 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 18, 4, 5, 0f, 3, 40f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 9f), new Taskparams (4, 5)), 1000, 3, 2, null, 0),
		new XPSystemDetail (3, 18, new int[] { 1, 2, 3, 5 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 18, 4, 5, 0f, 3, 60f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 3, new int[] { 5 }, 0),
		new XPSystemDetail (4, 35, new int[] { 1, 2, 3, 5 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 18, 4, 10, 0f, 5, 60f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 3, null, 0),
		new XPSystemDetail (5, 70, new int[] { 1, 2, 3, 5 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 22, 5, 10, 0f, 5, 60f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 3, null, 1),
		new XPSystemDetail (6, 250, new int[] { 1, 2, 3, 5 }, new List<int[]> () { new int[] { 1, 1, 1 } }, 22, 5, 10, 0f, 5, 60f, 3, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 3, null, 0),
		new XPSystemDetail (7, 322, new int[] { 4, 2, 3, 5 }, new List<int[]> () { new int[] { 4, 1, 4 } }, 22, 5, 15, 0f, 5, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 4, new int[] { 4 }, 0),
		new XPSystemDetail (8, 420, new int[] { 4, 2, 3, 5 }, new List<int[]> () { new int[] { 4, 1, 4 } }, 22, 5, 15, 0f, 5, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 4, null, 0),
		new XPSystemDetail (9, 550, new int[] { 2, 3, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 } }, 22, 5, 15, 0f, 5, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 4, new int[] { 6 }, 0),
		new XPSystemDetail (10, 680, new int[] { 2, 3, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 } }, 22, 5, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 4, null, 1),
		new XPSystemDetail (11, 785, new int[] { 2, 3, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 4, null, 0),
		new XPSystemDetail (12, 950, new int[] { 2, 3, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 5, null, 0),
		new XPSystemDetail (13, 1120, new int[] { 2, 7, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 7, 7, 2 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 5, new int[] { 7 }, 0),
		new XPSystemDetail (14, 1320, new int[] { 2, 7, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 7, 7, 2 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 5, null, 0),
		new XPSystemDetail (15, 1470, new int[] { 2, 7, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 7, 7, 2 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 6, null, 0),
		new XPSystemDetail (16, 1635, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 6, new int[] { 8 }, 0),
		new XPSystemDetail (17, 1785, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 6, null, 0),
		new XPSystemDetail (18, 2070, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 6, null, 0),
		new XPSystemDetail (19, 2340, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (20, 2580, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (21, 2880, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (22, 3390, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (23, 3615, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (24, 3720, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (25, 4025, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (26, 4525, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (27, 4835, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (28, 5125, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (29, 5540, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (30, 5550, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (31, 5800, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (32, 6180, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (33, 6240, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (34, 6665, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (35, 6440, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (36, 6985, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (37, 7475, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (38, 7822, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 6 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (39, 8350, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (40, 8800, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (41, 9350, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (42, 9705, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (43, 10280, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (44, 10740, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (45, 11160, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (46, 11455, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (47, 12270, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (48, 12770, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (49, 12235, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0),
		new XPSystemDetail (50, 13900, new int[] { 2, 8, 4, 5, 6 }, new List<int[]> () { new int[] { 4, 1, 4 }, new int[] { 6, 6, 3 }, new int[] { 2, 7, 2 }, new int[] { 8, 8, 5 } }, 22, 6, 15, 0f, 6, 60f, 4, new CustomerGenerationParameters (new TimeParameters (3f, 8f), new Taskparams (4, 5)), 1000, 3, 7, null, 0)
	};

	/// <summary>
	/// Scale factor for stored currency: a stored value of 2x is read back as x. Static
	/// initializers run in textual order, so this field must stay above DEFAULT_GEMS and
	/// DEFAULT_COINS, which would otherwise be computed from 0.
	/// </summary>
	public static int CurrencyEncripter = 2;
	/// <summary>
	/// Defaults are already in stored units: DEFAULT_GEMS of 2 reads back as 1 gem and
	/// DEFAULT_COINS of 5000 as 2500 coins.
	/// </summary>
	public static int DEFAULT_GEMS = CurrencyEncripter;
	public static int DEFAULT_COINS = 2500*CurrencyEncripter;

	/// <summary>
	/// Serialises a newly created JSONObject with nothing added to it, so the result carries no
	/// player state.
	/// </summary>
	public string getJsonData(){
		JSONObject jsonRoot = new JSONObject ();
		
		return jsonRoot.ToString ();
	}

	/// <summary>
	/// Starts at 1 and is only read and written through CurrentDAY; nothing here advances it.
	/// </summary>
	private static int currentDAY = 1;
	public static int CurrentDAY {
		get {
			return currentDAY;
		}
		set {
			currentDAY = value;
		}
	}

	private static int currentXP = 1;

	/// <summary>
	/// Assigning through this property also calls UpdateXP.SetXp. UpgradeXP increments the backing
	/// field directly, so a level-up there does not go through that call.
	/// </summary>
	public static int CurrentXP {
		get {
			return currentXP;
		}
		set {
			currentXP = value;
			UpdateXP.SetXp ();
		}
	}

	/// <summary>
	/// Plain static store holding this placeholder until something assigns Name.
	/// </summary>
	private static string name = "Name";

	public static string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	/// <summary>
	/// Charges the current tier's gem and block cost and advances BarnUpgradeIndex. When blocks are
	/// short it routes the player to the missing-resource page, and when gems are short it opens
	/// the gems page. Gems are checked first, so a player short of both sees only the gems page.
	/// </summary>
	public static void upgradeBarn ()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		
	
				// Gems here is the unscaled amount from the getter, so it compares directly with
				// the switch values; at index 0 two gems are needed.
				if (Gems >= getGemsRequiredForUpgrade()) {
						ProductInfo blockProductInfo = Inventory.getProduct (PRODUCT_IDS.Blocks);
						// The Blocks product's quantity is compared against the tier's block cost,
						// which is one block at index 0.
						if (blockProductInfo.Qty >= getBlocksRequiredForUpgrade()) {
								// Blocks and gems are deducted and the spend is logged before
								// BarnUpgradeIndex++ runs, so all three calls price the current
								// tier. Moving the increment up would charge and log the next
								// tier's cost, for example 5 gems instead of 2 at index 0.
								blockProductInfo.RemoveCount (getBlocksRequiredForUpgrade());
								Gems -= getGemsRequiredForUpgrade();
								Singleton<CustomAnalytics>.Instance.logSinkEvent (CustomAnalytics.Gems_Key, getGemsRequiredForUpgrade(), "Upgrade Barn");
								BarnUpgradeIndex++;
			// The unlock effect is only shown in the map scene, where the barn object and the map
			// camera are used; in other scenes the upgrade is applied without it.
			if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
		
				// The barn's world position goes through viewport space to screen pixels, and that
				// screen position is what showUIEffect receives.
				Vector3 uiPosition = CameraController.mainCamera.WorldToViewportPoint (MapEngine.Instance.barn.transform.position);
				uiPosition = CameraController.mainCamera.ViewportToScreenPoint (uiPosition);
				MapEngine.Instance.showUIEffect (uiPosition, Vector3.one, SupermallConstants.Ui_Effect_Unlock);
				SoundManager.Play (SOUND.ITEM_READY);
				}
		} else {
								List<ProductInfo> mItemProductInfoList = new List<ProductInfo> ();
								// Lists only the shortfall: with 3 blocks required and 1 owned,
								// the entry carries 2. This branch runs only when the quantity is
								// below the requirement, and Mathf.Abs keeps the count positive.
								mItemProductInfoList.Add (new ProductInfo (blockProductInfo.Id, Mathf.Abs (getBlocksRequiredForUpgrade () - blockProductInfo.Qty), blockProductInfo.Name));
	
								// The page is shown first, then setData hands it the shortfall
								// list and the barn-upgrade type.
								UIManager.ShowPage (UI_PAGES_ID.MISSING_RESOURCE);
								Singleton<NotEnoughResourceHandler>.Instance.setData (mItemProductInfoList, NOT_ENOUGH_RESOURCE_TYPE.TYPE_BARN_UPGRADE, null, null, null, null, null, null, null);
		}
	} else {
			// Reached when the unscaled gem count is below the tier's gem cost, before any blocks
			// are inspected.
			UIManager.Instance.openGemsPage ();
				}
}


	/// <summary>
	/// Returns the capacity one tier above the current one: 300 plus 50 per tier up to 16, so index
	/// 3 looks up case 4 and returns 500. From index 16 on, index plus one falls to the default and
	/// returns 1100, the same as the current capacity.
	/// </summary>
	public static int getnextBarnCapacity ()
	{
		switch (barnUpgradeIndex + 1) {
		case 0: return 300;
		case 1: return 350;
		case 2: return 400;
		case 3: return 450;
		case 4: return 500;
		case 5: return 550;
		case 6: return 600;
		case 7: return 650;
		case 8: return 700;
		case 9: return 750;
		case 10: return 800;
		case 11: return 850;
		case 12: return 900;
		case 13: return 950;
		case 14: return 1000;
		case 15: return 1050;
		case 16: return 1100;
				
				default:
						return 1100;
				}
		}
		/// <summary>
		/// Uses the same table as getnextBarnCapacity, keyed on the current index: index 0 gives
		/// 300, index 10 gives 800, and anything above 16 stays at 1100.
		/// </summary>
		public static int getCurrentBarnCapacity ()
		{
				switch (barnUpgradeIndex) {
				case 0: return 300;
				case 1: return 350;
				case 2: return 400;
				case 3: return 450;
				case 4: return 500;
				case 5: return 550;
				case 6: return 600;
				case 7: return 650;
				case 8: return 700;
				case 9: return 750;
				case 10: return 800;
				case 11: return 850;
				case 12: return 900;
				case 13: return 950;
				case 14: return 1000;
				case 15: return 1050;
				case 16: return 1100;
				
				default:
						return 1100;
				}
		}

		/// <summary>
		/// Blocks cost 1, 2 and 3 for the first three tiers and 3 for every tier after that.
		/// </summary>
		public static int getBlocksRequiredForUpgrade ()
		{
				switch (barnUpgradeIndex) {
				case 0: return 1;
				case 1: return 2;
				case 2: return 3;
				case 3: return 3;
				default:
						return 3;

				}
				
		}
		/// <summary>
		/// Gem cost is 2, 5 and 10 for indexes 0 to 2. From index 3 it is 5 times (index minus 2),
		/// so index 3 costs 5 and index 16 costs 70, and any index above 16 costs 75.
		/// </summary>
		public static int getGemsRequiredForUpgrade ()
		{
		
				switch (barnUpgradeIndex) {
				case 0: return 2;
				case 1: return 5;
				case 2:	return 10;
				case 3:
						return 5;
				case 4:
						return 10;
				case 5:
						return 15;
				case 6:
						return 20;
				case 7:
						return 25;
				case 8:
						return 30;
				case 9:
						return 35;
				case 10:
						return 40;
				case 11:
						return 45;
				case 12:
						return 50;
				case 13:
						return 55;
				case 14:
						return 60;
				case 15:
						return 65;
				case 16:
						return 70;
				default:
						return 75;
		
				}
		}


		//Barn Upgrade
		private static int barnUpgradeIndex = 0;
		/// <summary>
		/// 16 is also the last index with its own case in the capacity tables; the other methods
		/// here do not read this field.
		/// </summary>
		public static int maxBarnUpgradeIndex = 16;

		public static int BarnUpgradeIndex {
				get {
						return barnUpgradeIndex;
				}
				set {
						barnUpgradeIndex = value;
				}
		}
	

		/// <summary>
		/// Progress inside the current level. UpgradeXP compares it with the current row's SubXp
		/// and keeps any surplus after a level-up.
		/// </summary>
		private static float currentSubXP = 0.0f;

		public static float CurrentSubXP {
				get {
						return currentSubXP;
				}
				set {
						currentSubXP = value;
				}
		}
	
		/// <summary>
		/// Stored in scaled units; the Coins property divides by CurrencyEncripter on read and
		/// multiplies on write.
		/// </summary>
		private static float coins = DEFAULT_COINS;

		/// <summary>
		/// Positive stored values are halved and rounded, so a stored 5000 reads as 2500. A
		/// negative stored value is reset to 0 as a side effect of reading, and a stored 0 is
		/// returned as is.
		/// </summary>
		public static float Coins {
				get {
						if (coins > 0.0f) {
				return Mathf.RoundToInt (coins / CurrencyEncripter);
		} else if (coins < 0.0f) {
						coins = 0;		
		}
		return Mathf.RoundToInt(coins);
				}
				set {
						// Scales the plain amount into stored units, so Coins = 100 stores 200.
						float encripter = Mathf.RoundToInt (value * CurrencyEncripter); 
						// The HUD is refreshed only when the new stored value is below the old
						// one, so spending updates it here while gains leave it untouched.
						// Example: 100 coins (stored 200) minus 30 stores 140 and calls
						// UpdateCoins.UpdateHud.
						if (encripter < Mathf.RoundToInt (coins)) {
								coins = encripter;
								UpdateCoins.UpdateHud ();
						} else {
								coins = encripter;
						}

						// Negative results are clamped to 0 after the HUD call in the branch
						// above.
						if (coins < 0.0f) {
								coins = 0;		
						}
				}
		}

		/// <summary>
		/// Scaled like coins but held as an int. The setter always stores an even number, because
		/// it multiplies a whole gem count by 2.
		/// </summary>
		private static int gems = DEFAULT_GEMS;
		

		/// <summary>
		/// Integer division truncates, so an odd stored value such as 5 would read as 2; the setter
		/// never produces one. Negative stored values are reset to 0 when read.
		/// </summary>
		public static int Gems {
				get {
			if (Mathf.RoundToInt (gems) > 0) {
				return Mathf.RoundToInt (gems / CurrencyEncripter);
		} else if (gems < 0) {
						gems = 0;		
		}
		return gems;
				}
		
				set {
						// With 10 gems, Gems -= 2 reads 10 and stores 16, which is lower than the
						// old 20, so UpdateGems.UpdateHud is called.
						int encripter = Mathf.RoundToInt (value * CurrencyEncripter); 
						if (encripter < Mathf.RoundToInt (gems)) {
								gems = encripter;
								UpdateGems.UpdateHud ();
						} else {
								gems = encripter;
						}
						if (gems < 0) {
								gems = 0;		
						}
				}
		}
	
		/// <summary>
		/// Applies a comma-separated list of sub-XP values to the table by position, so the first
		/// value goes to the first row, and so on. Surplus values are ignored, and rows beyond the
		/// end of the list keep their current values.
		/// </summary>
		public void updateXpDetails (string xp)
		{
				
				string[] subXpArr = xp.Split (',');
				for (int i = 0; i < xpDetails.Length && i < subXpArr.Length; i++) {
						int subxp = 0;
						// int.TryParse leaves subxp at 0 on failure, so a blank or non-numeric
						// entry sets that row's sub-XP to 0 rather than skipping it.
						int.TryParse (subXpArr [i], out subxp);
						xpDetails [i].setSubXp (subxp);
				}
				

				
		}

		/// <summary>
		/// Searches the rows linearly for one whose CURRENT_XP equals the level. Any level without
		/// an exact match, whether above the table or below it such as 0, gets the last row.
		/// </summary>
		public XPSystemDetail GetXPDetails (int xp)
		{
				
				
				
				for (int i = 0; i < xpDetails.Length; i++) {
						XPSystemDetail xpInfo = xpDetails [i];
						if (xp == xpInfo.CURRENT_XP) {
								return xpInfo;
						}
				}
				// Levels past the table use the final row without a log line; only other misses
				// are logged below.
				if (xp > xpDetails [xpDetails.Length - 1].CURRENT_XP) {
						return xpDetails [xpDetails.Length - 1];
				}
				Debug.Log ("<color=cyan>xp id not found--</color>" + xp);
				return xpDetails [xpDetails.Length - 1];
		}

		/// <summary>
		/// Linear membership test that keeps duplicate ids out of getCurrentlyUnlockedCustomers.
		/// </summary>
		public bool contains (List<int> listOFCustomerUnlcoked, int value)
		{

				for (int i = 0; i < listOFCustomerUnlcoked.Count; i++) {
						if (listOFCustomerUnlcoked [i] == value) {
								return true;
						}
				}
				return false;



		}

		/// <summary>
		/// Walks the rows in order and collects every CustomersId from rows whose CURRENT_XP is at
		/// or below the given level, dropping repeats and keeping first-seen order. If two reached
		/// rows list {1,2,3} and {1,2,3,5}, the result is [1,2,3,5]. A level below the first row
		/// yields an empty list.
		/// </summary>
		public List<int>  getCurrentlyUnlockedCustomers (int xp)
		{

				List<int> listOFCustomerUnlcoked = new List<int> ();
				for (int i = 0; i < xpDetails.Length; i++) {
			
			
						XPSystemDetail xpInfo = xpDetails [i];
						if (xp >= xpInfo.CURRENT_XP) {
				
								for (int j = 0; j < xpInfo.CustomersId.Length; j++) {
						
										if (!contains (listOFCustomerUnlcoked, xpInfo.CustomersId [j])) {
												listOFCustomerUnlcoked.Add (xpInfo.CustomersId [j]);
										}
								}
				
				
						} else {
				
								// Stops at the first row above the level, which relies on the rows
								// being in ascending order.
								break;
						}
				}
		
		
				return listOFCustomerUnlcoked;
		
		
		
		
		}



		
		/// <summary>
		/// Performs at most one level-up per call and returns false when it did, or true when
		/// progress was below the threshold. A surplus larger than the next level's SubXp stays in
		/// CurrentSubXP until the next call.
		/// </summary>
		public bool  UpgradeXP ()
		{
		
				float update = 0;
				if (CurrentSubXP >= GameEngine.xpDetails.SubXp) {
						// Carries the overflow over: with SubXp 20 and progress 27, the new level
						// starts at 7.
						update = CurrentSubXP - GameEngine.xpDetails.SubXp;
						currentSubXP = update;
						// Writes the backing field, so UpdateXP.SetXp is not called here.
						currentXP = currentXP + 1;
					
						Vector3 pos = Vector3.zero;
				
						// The map scene uses CameraController.mainCamera and other scenes use
						// Camera.main, so the effect is placed at the active camera's position.
						if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
								pos = CameraController.mainCamera.transform.position;
						} else {
								pos = Camera.main.transform.position;
						}
						// Flattens the camera position onto z 0 before it is passed to HudEffect.
						pos.z = 0;
						if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
								// Only in the map scene are the newly unlocked factory and
								// decorative counts added together and passed to the map before
								// the effect plays.
								MapEngine.Instance.setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (true) + Decoratives.Instance.getNewUnlockedFacotryCount (true), false, -1);
								HudEffect.Insatnce.Effect (pos, EFFECT_TYPE.XP, "1", null, true);
						} else {
								HudEffect.Insatnce.Effect (pos, EFFECT_TYPE.XP, "1", null, false);
						}
						// Swaps in the new level's row before the popup opens, so the next call
						// compares against the new level's SubXp.
						GameEngine.xpDetails = GetXPDetails (currentXP);
				
						UIManager.Instance.ShowLevelUpPoup ();
				
			
				
						return false;
				} else {
						// Outside the map scene, progress below the threshold hands control to
						// GameOverScreen.handleButtons; in the map scene this branch does nothing.
						if (!Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
								GameOverScreen.Instance.handleButtons ();
				
						}
			
			
				}
		
				return true;
		
		
		}
		
		public void  SetSubXp ()
		{


		}
}
