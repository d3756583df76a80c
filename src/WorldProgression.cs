/*
 * Tracks a world's access flag, star count and per-level progressions, with updateScores summing
 * the levels' achievedLevelScore into worldScore.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WorldProgression {
	//progression du joueur
	public int worldScore;
	public bool access;
	public int achievements;
	
	public LevelProgression[] levelScores;
	
	public WorldProgression(int levelNb){
		access = true;
		worldScore = 0;
		access = true;
		achievements = 0;
		
		// One LevelProgression per level, each starting with a zeroed score, so updateScores can
		// read every entry without null checks.
		levelScores = new LevelProgression[levelNb];
		for(int i = 0;i<levelScores.Length;i++)
			levelScores[i] = new LevelProgression();
	}

	public virtual void setAccess (bool b) {
		access = b;
	}
	
	public virtual bool hasAccess () {
		return access;
	}
	
	public virtual void updateScores () {
		int totalScore = 0;
		for(int i=0;i<levelScores.Length;i++)
		{
			totalScore += levelScores[i].score.achievedLevelScore;
		}

		worldScore = totalScore;
	}
	
	public override string ToString () {
		return "worldScore : " + worldScore + " - access : " + access; 
	}
}
