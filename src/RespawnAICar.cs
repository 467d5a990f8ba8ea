/*
 * Puts the chase AI car back on its route after a car tagged AI enters this object's trigger. The
 * trigger only sets a flag; the next Update finds the nearest waypoint under the distance
 * container and moves the car there. The car and the waypoints are found by name three seconds
 * after Start, and the respawn needs them set.
 */
using UnityEngine;

public class RespawnAICar : MonoBehaviour {

	public GameObject chaseCar;
	public GameObject distanceContainer;
	public Transform[] wayPoints;
	public int wayPointIndex;
	bool flagRespawn;
	// Use this for initialization
	void Start () 
	{		
		Invoke("LateStart",3);
	}
	void LateStart()
	{
		chaseCar = GameObject.Find("Chase_Car_AI(Clone)");
		distanceContainer = GameObject.Find("_DistanceContainer");
		wayPoints = distanceContainer.GetComponentsInChildren<Transform>();
	}
	// Update is called once per frame
	void Update () 
	{
		if (flagRespawn)
		{
			float minimumDistance = 999;		
			// The search starts at index 1 because GetComponentsInChildren also returns the
			// container's own Transform at index 0; e.g. distances 12, 5 and 9 at indices 1 to 3
			// pick index 2.
			minimumDistance = Vector3.Distance(chaseCar.transform.position, wayPoints[1].position);
			wayPointIndex = 1;
			for (int count = 2; count < wayPoints.Length; count++)
			{
				float distance = Vector3.Distance(chaseCar.transform.position, wayPoints[count].position);
				if ( distance < minimumDistance)
				{
					minimumDistance = distance;
					wayPointIndex = count;
				}
			}
			
			Debug.Log("Minimum Distance = " + minimumDistance + " at index [" + wayPointIndex + "]");
			
			chaseCar.transform.position = wayPoints[wayPointIndex].transform.position;
			// Cleared so the car is moved once per trigger entry.
			flagRespawn = false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "AI")
		{
			flagRespawn = true;
			Debug.Log("Car fall down trying to fix it");

		}
	}
}
