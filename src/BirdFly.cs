/*
 * Keeps the last-woken bird as instance; FlyGo shows it and plays Fly, disableGo hides it.
 */
using UnityEngine;

public class BirdFly : MonoBehaviour {

	public static BirdFly instance;

	void Awake(){
		instance = this;
	}

	public void FlyGo(){
		gameObject.SetActive(true);
		GetComponent<Animator>().Play("Fly");
	}

	public void disableGo(){
		gameObject.SetActive(false);
	}
}
