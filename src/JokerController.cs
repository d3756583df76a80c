using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JokerController : MonoBehaviour {
	
	// Use this for initialization
	
	
	public JokerController(){}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	/// <summary>
	/// Awards one joker for each of the four bonuses that reached its maximum, capped at
	/// maxJokersNumber. A maximum of 0 matched by 0 also counts. E.g. joker and time at max, others
	/// short, gives 2.
	/// </summary>
	public static int generateNewBonuses (ScoreAchieved newLevelScore, int maxJokersNumber) {
		//comparer le tout pour voir combien de récompenses doivent être calculées
		int jokersNumber = 0;		
		
		jokersNumber += ((newLevelScore.achievedJokerPoints != newLevelScore.maxJokerPoints)? 0:1);
		jokersNumber += ((newLevelScore.achievedManipPoints != newLevelScore.maxManipPoints)? 0:1);
		jokersNumber += ((newLevelScore.achievedRotPoints != newLevelScore.maxRotPoints)? 0:1);
		jokersNumber += ((newLevelScore.achievedTimePoints != newLevelScore.maxTimePoints)? 0:1);
		//si en tout, on dépasse le nbMax, alors on prend à la place ce nombre
		if(jokersNumber > maxJokersNumber){jokersNumber = maxJokersNumber;}		
		
		return jokersNumber;
	}
}
