/*
 * Destroys a booster pickup once it reaches the collider named BoosterDestroyer.
 */
using UnityEngine;

public class Booster : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "BoosterDestroyer")
			Destroy (gameObject);
		
	}
}
