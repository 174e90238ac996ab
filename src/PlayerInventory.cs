/*
 * Static shop and loadout state shared by all panels. The lists are indexed by id and start empty,
 * so they must be filled before use.
 */
using System.Collections.Generic;

public class PlayerInventory
{
	public static int money_count;

    public static List<int> weapon_slots = new List<int>();

	public static List<int> weapon_counts = new List<int>();


	public static int current_helmet_id = 0;

	public static List<int> helmets = new List<int>();


	public static int current_bow_id = 0;

	public static List<int> bows = new List<int>();


	public static int current_protective_skill = 0;

	public static List<int> protective_skills = new List<int>();
}
