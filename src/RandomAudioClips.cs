/*
 * Plays one clip, picked at random from the list, on this object's AudioSource when the object
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomAudioClips : MonoBehaviour 
{
	public List<AudioClip> RandomClips = new List<AudioClip>();

	private void Start()
	{
		// The integer Range excludes its upper bound, so index runs from 0 to Count-1; the list
		// needs at least one clip.
		int index = UnityEngine.Random.Range(0, RandomClips.Count);
		
		Debug.Log("Random " + index);
		
		GetComponent<AudioSource>().clip =  RandomClips[index];
		GetComponent<AudioSource>().Play();
	}
}
