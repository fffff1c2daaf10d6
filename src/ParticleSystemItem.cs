/*
 * Sets the attached particle system's renderer to sorting order 20 on start.
 */
using UnityEngine;

public class ParticleSystemItem : MonoBehaviour {

	int sortingOrder = 20;

	void Start(){
		gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
