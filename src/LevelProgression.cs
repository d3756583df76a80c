/*
 * Holds one level's ScoreAchieved, starting from an all-zero score until setScore replaces it.
 */
using UnityEngine;

[System.Serializable]
public class LevelProgression {
	
	public ScoreAchieved score;
	
	public LevelProgression(){
		score = new ScoreAchieved();
	}

	public virtual void setScore(ScoreAchieved score)
	{
		this.score = score;
	}
}
