/*
 * Sets every listed audio source to the saved music volume at start, and again whenever
 * MusicVolumeChanged is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {

	public List<AudioSource> music = new List<AudioSource> ();

    void Start()
    {
        foreach (AudioSource msc in music)
        {
            msc.volume = Preferences.Instance.MusicVolume;
        }
    }

    public void MusicVolumeChanged()
    {
        foreach (AudioSource msc in music)
        {
            msc.volume = Preferences.Instance.MusicVolume;
        }
    }
   
}
