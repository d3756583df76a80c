using UnityEngine;
using System;

/// <summary>
/// setCurrentLevel fixes the maximums and computeScore measures against them, so it must run first.
/// Start must have found PlayerData before computeScore.
/// </summary>
[System.Serializable]
public class ScoringController : MonoBehaviour {
	
	private LevelContent currentlevelContent;
	
	private int currentNbRotationsMin;
	private float currentTimeAuthorized;
	private int currentMaxScore;
	
	//Points ratios
	public int basePointPerPiece = 100;
	public int rotationPoints = 50;
	public int jokerPoints = 300;
	public int manipPoints = 100;
	public int timePoints = 5;

	public float minTimePerPiece = 3;
	
	//privates calculs variables
	private int maxPointsForTime;
	private int maxPointsForJoker;
	private int maxPointsForRotations;
	private int maxPointsForManip;
	
	private int bonusForRotations;
	private int bonusForManip;
	private int bonusForJoker;
	private int bonusForTime;
	
	private ScoreElements currentScore;
	private bool[] clickedPieces;

	//PlayerData Gameojbect
	private PlayerData playerData;

	// Use this for initialization
	public virtual void Start () {
		playerData = GameObject.Find("PlayerData").GetComponent(typeof(PlayerData)) as PlayerData;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
	}
	
	public virtual void setCurrentLevel(LevelContent level){
		currentlevelContent = level;
		currentNbRotationsMin = 0;
		
		//calcul du minimum de rotation;
		PieceInformation[] pieces = currentlevelContent.getPieces();
		
		foreach(PieceInformation piece in pieces ){
			// Each quarter turn from the initial to the correct rotation, turning forward within a
			// full turn, adds one to the minimum; e.g. 0 to 270 adds 3 and 270 to 0 adds 1.
			currentNbRotationsMin = (int)(currentNbRotationsMin + ((piece.correctRotation - piece.initialRotation) % 360 + 360) % 360 / 90);
		}

		//tableau pour manipulation
		clickedPieces = new bool[pieces.Length];
		
		//setting des timers
		currentTimeAuthorized = 0;
		// A timeFactor of zero or less counts as 1; e.g. 12 pieces at 3 s with factor 1.5 allows
		// 54 s.
		currentTimeAuthorized = minTimePerPiece * pieces.Length * ((currentlevelContent.timeFactor <= 0)? 1:currentlevelContent.timeFactor);
		
		//setting du score maximum possible
		currentMaxScore = pieces.Length * basePointPerPiece;
		// The time bonus is all or nothing: 54 s at 5 points gives 270, earned only when finishing
		// under the limit.
		maxPointsForTime = (int)(currentTimeAuthorized * timePoints);
		maxPointsForJoker = jokerPoints;
		maxPointsForManip = pieces.Length * manipPoints;
		maxPointsForRotations = currentNbRotationsMin * rotationPoints; 
		
		currentMaxScore += maxPointsForTime;
		currentMaxScore += maxPointsForJoker;
		currentMaxScore += maxPointsForManip;
		currentMaxScore += maxPointsForRotations;
		
		currentScore = new ScoreElements(0,0,0,false);
	}

	public virtual int computeScore() {
		//récupération du nombre de pieces
		int currentPieceNb = currentlevelContent.pieces.Length;
		
		//calcul des points généraux
		int achievedScore = 0;
		//basique
		
		achievedScore += currentPieceNb * basePointPerPiece;
		
		//bonnus joker
		bonusForJoker = ((!currentScore.jokerUsed) ? jokerPoints : 0 );
		
		//bonus rotations
		int nbRotations = currentScore.nbRotations - currentNbRotationsMin;
		
		// Each rotation beyond the minimum costs rotationPoints, floored at 0; e.g. a minimum of
		// 10 gives 500, and 13 rotations leave 350.
		int calcRotations = maxPointsForRotations - (nbRotations * rotationPoints);
		bonusForRotations = ((calcRotations <= 0)? 0 : calcRotations);
		
		
		//bonus manips, en fonction du nombre de clics sur les pieces 
		int nbManips = currentScore.nbClics - currentPieceNb;
		// Only counted clicks below the piece count earn points. At or above the count the bonus
		// is 0; e.g. 12 pieces and 9 counted clicks give 300.
		nbManips = ((nbManips >= 0)? 0 : nbManips*-1);
		bonusForManip = nbManips * manipPoints;
		
		//bonus temps, en fonction du temps le plus faible
		bonusForTime = ((currentScore.timeElapsed >= currentTimeAuthorized) ? 0 : maxPointsForTime);
		
		//ajout des bonus au scoreAchieved
		achievedScore+=bonusForJoker;
		achievedScore+=bonusForRotations;
		achievedScore+=bonusForManip;
		achievedScore+=bonusForTime;
		
		//envoi des données à PlayerData
		playerData.setCurrentLevelScore(new ScoreAchieved(maxPointsForRotations, maxPointsForManip, maxPointsForTime, maxPointsForJoker, currentMaxScore, bonusForRotations, bonusForManip, bonusForTime, bonusForJoker, achievedScore));
		// Read only after setCurrentLevelScore, since the jokers returned come from the score just
		// sent.
		return playerData.getLastWonJokers();
	}
	
	public virtual void updateTime(float time){
		currentScore.timeElapsed = time - currentScore.startTime;
	}
	
	/// <summary>
	/// The first touch of each piece only marks it, and clicks count from the second touch on.
	/// index must be below the piece count.
	/// </summary>
	public virtual void updateNbClics(int index, int clics) {
		//actualisation de la table des pieces en fonction de son rotationSpeed 
		if(!clickedPieces[index]){
			//première manip, on active le boolean mais on ne rajoute pas de clic
			clickedPieces[index] = true;
		}
		else {
			//manipulation normale, sauvegarde en interne
			currentScore.nbClics += clics;
		}
	}
	
	public virtual void updateNbRotations() {
		currentScore.nbRotations += 1;
	}
	
	public virtual void updateJoker (bool joker){
		currentScore.jokerUsed = joker;
	}
	
	/// <summary>
	/// This also restarts the timer. Piece marks are rebuilt only when a level has been set.
	/// </summary>
	public virtual void resetScore(){
		currentScore = new ScoreElements(0,0,0,false);
		if(currentlevelContent){
			clickedPieces = new bool[currentlevelContent.getPieces().Length];		
		}
	}
}
