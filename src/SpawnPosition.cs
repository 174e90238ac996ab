/*
 * Holds static spawn bounds and the last chosen position, shared by the spawner and the mage
 * teleport. Init sets the bounds, pulling the right edge in on screens no wider than 1.37:1. Both
 * pickers store their result as spawn_pos and previous_pos.
 */
using UnityEngine;

public class SpawnPosition : MonoBehaviour {
	public static float min_x_pos;
	public static float max_x_pos;
	public static float min_y_pos;
	public static float max_y_pos;
	public static Vector2 spawn_pos;
	public static Vector2 previous_pos;

	public static void Init () {
		min_x_pos = 6;
		max_x_pos = 16;
		min_y_pos = -12;
		max_y_pos = 6;
		if ((float)Screen.width / Screen.height <= 1.37f) {
			max_x_pos = 15;
		}
		previous_pos = spawn_pos;
	}

	public static Vector2 GetFirstSpawnPos () {
		return new Vector2 (max_x_pos, -9.74f);
	}
	public static Vector2 GetSpawnPos (bool is_overlap, bool is_spawn_mage) {
		if (is_overlap) {
			min_y_pos = -12;
			spawn_pos = new Vector2 (Random.Range (min_x_pos, max_x_pos), Random.Range(min_y_pos, max_y_pos));
		}
		else {
			min_y_pos = -5;
			// When the current x lies within 3 units of the previous one, x moves to a side with
			// room. With a previous x of 10 and bounds 6 to 16, neither side has more than 3
			// units, so x is drawn from 6 to 7; a previous x of 8 leaves room only on the right,
			// 11 to 16.
			if (spawn_pos.x > previous_pos.x - 3 && spawn_pos.x < previous_pos.x  + 3) {
				if (max_x_pos - (previous_pos.x + 3) > 3 && previous_pos.x - 3 - min_x_pos > 3) {
					if (Random.value > 0.5f) {
						spawn_pos = new Vector2 (Random.Range (previous_pos.x + 3, max_x_pos), Random.Range(min_y_pos, max_y_pos));
					}
					else {
						spawn_pos = new Vector2 (Random.Range (min_x_pos, previous_pos.x - 3), Random.Range(min_y_pos, max_y_pos));
					}
				}
				else {
					if (max_x_pos - (previous_pos.x + 3) > 3) {
						spawn_pos = new Vector2 (Random.Range (previous_pos.x + 3, max_x_pos), Random.Range(min_y_pos, max_y_pos));
					}
					else  {
						spawn_pos = new Vector2 (Random.Range (min_x_pos, previous_pos.x - 3), Random.Range(min_y_pos, max_y_pos));
					}
				}
			}
		}
		previous_pos = spawn_pos;
		return spawn_pos;
	}

	public static Vector2 GetTeleportPosForMage (Vector2 mage_pos) {
		// A mage at y -8 has 14 units above it, so it moves to a y from -2 to 6.
		if (max_y_pos - mage_pos.y > 6) {
			spawn_pos = new Vector2 (mage_pos.x, Random.Range(mage_pos.y + 6, max_y_pos));
		}
		else {
			spawn_pos = new Vector2 (mage_pos.x, Random.Range(min_y_pos, mage_pos.y - 6));
		}
		previous_pos = spawn_pos;
		return spawn_pos;
	}
}
