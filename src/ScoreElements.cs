/*
 * Counters for one level attempt; startTime captures Time.time at construction so elapsed time can
 * be measured from it.
 */
using UnityEngine;

[System.Serializable]
public class ScoreElements {
	public float timeElapsed;
	public int nbRotations;
	public int nbClics;
	public bool jokerUsed;
	
	//usefull to set time
	public float startTime;
	
	public ScoreElements (float time, int rotations, int clics, bool joker) {
		this.timeElapsed = time;
		this.nbRotations = rotations;
		this.nbClics = clics;
		this.jokerUsed = joker;
		this.startTime = Time.time;
	}
}
