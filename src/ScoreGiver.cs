/*
 * Adds score on an OnDead message, on destruction, or on both, as the flags select.
 */
using UnityEngine;

[AddComponentMenu("Common/Score Giver")]
public class ScoreGiver : MonoBehaviour
{
	
	public bool onDead;
	public bool onDestroy;
	
	public int score;
	
	
	void OnDestroy(){
		if(onDestroy){
			GiveScore();
		}
	}
	
	void OnDead(){
		if(onDead){
			GiveScore();
		}
	}
	
	
	void GiveScore(){
		RecordMonitor.AddScore(score);
	}
	
	
}
