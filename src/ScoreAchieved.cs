/*
 * Records one level's maximum and achieved points per bonus category (rotations, manipulations,
 * time, joker) plus the overall level score. The full constructor derives baseScore as the level
 * score minus the four achieved bonuses, and turns the achieved share of the maximum into a star
 * count out of nbAchievementsMax. The parameterless constructor zeroes every points field.
 */
using UnityEngine;

[System.Serializable]
public class ScoreAchieved {
	//points attendus
	public int maxRotPoints;
	public int maxManipPoints;
	public int maxTimePoints;
	public int maxJokerPoints;
	
	public int maxLevelScore;

	//points du premier essai gagné
	public int achievedRotPoints;
	public int achievedManipPoints;
	public int achievedTimePoints;
	public int achievedJokerPoints;
	
	public int achievedLevelScore;
	
	public int baseScore;
	
	public int achievements;//achievements en étoiles
	//achievementsmax
	private int nbAchievementsMax = 3;

	public ScoreAchieved (int maxRotPoints, 
									int maxManipPoints, 
									int maxTimePoints, 
									int maxJokerPoints,
									int maxLevelScore,
									int achievedRotPoints, 
									int achievedManipPoints,
									 int achievedTimePoints, 
									 int achievedJokerPoints,
									 int achievedLevelScore) {
		
		//set des informations de niveau
		this.maxRotPoints = maxRotPoints;
		this.maxManipPoints = maxManipPoints;
		this.maxTimePoints = maxTimePoints;
		this.maxJokerPoints = maxJokerPoints;
		this.maxLevelScore = maxLevelScore;
		
		this.achievedRotPoints = achievedRotPoints;
		this.achievedManipPoints = achievedManipPoints;
		this.achievedTimePoints = achievedTimePoints;
		this.achievedJokerPoints = achievedJokerPoints;
		this.achievedLevelScore = achievedLevelScore;
		
		//set des informations calculées
		this.baseScore = (achievedLevelScore-achievedRotPoints-achievedManipPoints-achievedTimePoints-achievedJokerPoints);
		
		//achievements
		float percentAchievement = achievedLevelScore*100/maxLevelScore;
		int percentRound = Mathf.RoundToInt(percentAchievement);
		this.achievements = Mathf.RoundToInt((percentRound*nbAchievementsMax)/100);
	}

	public ScoreAchieved () {
		this.maxRotPoints = 0;
		this.maxManipPoints = 0;
		this.maxTimePoints = 0;
		this.maxJokerPoints = 0;
		this.maxLevelScore = 0;
		
		this.achievedRotPoints = 0;
		this.achievedManipPoints=0;
		this.achievedTimePoints = 0;
		this.achievedJokerPoints = 0;
		this.achievedLevelScore = 0;
		
		this.baseScore = 0;
	}

	public virtual int getAchievementsMax()
	{
		return nbAchievementsMax;
	}
}
