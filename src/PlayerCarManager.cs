using UnityEngine;
using System.Collections.Generic;

public class PlayerCarManager : MonoBehaviour {


    /// <summary>
    /// Serialized list of player car objects. This class has no behaviour.
    /// </summary>
    public List<GameObject> PlayerCars = new List<GameObject>();

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
