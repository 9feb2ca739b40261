/*
 * Gives static access to the last instance awakened, and raises the stored highest unlocked level,
 * which reads as 1 when it was never set.
 */
using UnityEngine;
using System.Collections;

public class Controller : MonoBehaviour {
	
	static Controller sharedInstance = null;
	
	void Awake() {
		sharedInstance = this;
	}
	
	public static Controller SharedController() {
		return sharedInstance;
	}
	
	public void UnlockLevel(int level) {
		
		// A level once open stays open
		if(PlayerPrefs.GetInt("UnlockedLevel", 1) < level) {
			PlayerPrefs.SetInt("UnlockedLevel", level);
		}
	}
}
