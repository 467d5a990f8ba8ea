/*
 * Activates the level object for the saved 1-based Level, falling back to the last entry once
 * Level reaches the list size, and passes the list size to GameManager as the city's level count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour 
{

    public List<GameObject> Levels = new List<GameObject>();

	// Use this for initialization
	void Start () {
        if (Preferences.Instance.Level < Levels.Count)
        {
            Levels[Preferences.Instance.Level - 1].gameObject.SetActive(true);
        }
        else
        {
            Levels[Levels.Count - 1].gameObject.SetActive(true);
        }

        GameObject.Find("GameManager").GetComponent<GameManager>().levelsCountInCity = Levels.Count;  


	}
	

}
