using UnityEngine;

/// <summary>
/// The thief car's tuning for each of a city's 8 levels, indexed at Level - 1. It starts at about
/// the player's starting brake, steering and engine, and rises with the level.
/// </summary>
public class UpgradesUI : MonoBehaviour {

	public static float[] brake = {2000, 2100, 2200, 2300, 2400, 2500, 2600, 2800};
	public static float[] steering = {20, 21, 22, 23, 24, 25, 26, 28};
	public static float[] engine = {150, 160, 170, 180, 190, 200, 215, 230};
}
