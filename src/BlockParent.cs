/*
 * Widens a row by placing child i at x = 4 − 2i (4, 2, 0, −2, −4 for five) and activating each
 * child, only once per row.
 */
using UnityEngine;

public class BlockParent : MonoBehaviour {

	bool isFiveBlocks;
	
	public void ChangeToFiveBlock()
	{
		if (!isFiveBlocks)
		{
			for (int i = 0; i < transform.childCount; i++) 
			{
				float xPos = 4 - 2*i;
				transform.GetChild(i).localPosition = new Vector3(xPos,0,0);
				transform.GetChild(i).gameObject.SetActive(true);
			}
			isFiveBlocks = true;
		}
	}
		
}
