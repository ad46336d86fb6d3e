using UnityEngine;

/// <summary>
/// Placement data for one map slot; x and y default to 3 and gap to 2.
/// </summary>
public class MapBirdData {


	public int x = 3;
	public int y = 3;

	public int type;	// 0 : free 1: bird1 2: bird2 3: turtle
	public int weight; 	// if turtle ( 1, 2, 3 )

	public bool booster = false;
	public float gap = 2f;
}
