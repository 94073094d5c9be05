/*
 * Recycles the bottom block row whenever a collider tagged Block enters this trigger.
 */
using UnityEngine;

public class BlockShifer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Block")
		{
			BlockGenerator.instance.RepositionBlock();
		}
	}
}
