/*
 * Holds the run's score, last scored name and remaining time behind a static instance set in
 * Awake. UpdateScore adds to the score and replaces the name. Each time call moves timeLeft by 10,
 * e.g. 120 to 110.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	public GameObject explosionEffect;
	public bool isUsingControls;
	public float timeLeft = 120;
	
	[HideInInspector]
	public int score = 0;
	
	[HideInInspector]
	public string lastScored = string.Empty;
	
	// Time that police take and hearts give
	float timeChange = 10;
	
	static GameController sharedInstance = null;
	
	void Awake() {
		sharedInstance = this;
	}
	
	public static GameController SharedController() {
		return sharedInstance;
	}
	
	public void UpdateScore(int score, string name) {
		this.score += score;
		lastScored = name;
	}
	
	public void DecreaseTime() {
		timeLeft -= timeChange;
	}
	
	public void IncreaseTime() {
		timeLeft += timeChange;
	}
}
