/*
 * Recycles a fixed set of block rows. The lowest child, index 0, moves one blockDiff above the
 * highest child and becomes the last sibling, so child order stays bottom to top; then it gets
 * fresh numbers. In five-block mode rows are widened, and every second recycle may add a booster.
 * PositionBlocksForContinueGame restacks all rows upward from y = 5.
 */
using UnityEngine;

public class BlockGenerator : MonoBehaviour {


	public GameObject fiveBlockParent;
	public bool isFiveBlock;
	public static BlockGenerator instance;
	int canSpawn;
	public float fiveBlockTimer = 10f;
	void Awake()
	{
		instance = this;
	}

	public void RepositionBlock()
	{
		float yPos = transform.GetChild (transform.childCount - 1).localPosition.y;
		Transform blockParent = transform.GetChild (0);
		blockParent.localPosition = new Vector3 (blockParent.localPosition.x, yPos + GameController.instance.blockDiff, 0);
		blockParent.SetAsLastSibling ();
		SetBlockNumberAndColor (blockParent);
		if (isFiveBlock)
		{
			// After the move, index 1 is the row second from the bottom, and it is widened along
			// with the recycled top row.
			transform.GetChild (1).GetComponent<BlockParent> ().ChangeToFiveBlock ();		
			blockParent.GetComponent<BlockParent> ().ChangeToFiveBlock ();
		}
		canSpawn++;
		if (canSpawn % 2 == 0)
			BoosterManager._instance.InstantiateBooster (blockParent.localPosition.y);
		
	}

	void SetBlockNumberAndColor(Transform blockParent)
	{
		int num = -1;
		// In five-block mode this one slot draws from the lower half of the range; the other slots
		// draw from the upper half.
		int lowNumberIndex = Random.Range (0, blockParent.childCount);
		for (int i = 0; i < blockParent.childCount; i++) 
		{
			if (!isFiveBlock)
			{
				num = Random.Range(GameController.instance.minBlockNumber, GameController.instance.maxBlockNumber);
			}
			else
			{
				if (i != lowNumberIndex)
				{
					num = Random.Range (GameController.instance.maxBlockNumber/2, GameController.instance.maxBlockNumber);
				}
				else 
				{
					num = Random.Range (GameController.instance.minBlockNumber, GameController.instance.maxBlockNumber/2);
				}

			}
			GameObject go = blockParent.GetChild (i).gameObject;
			if (go.activeSelf)
			{
				go.GetComponent<Block>().SetBlockColor(num);
				go.GetComponent<Block>().SetBlockToDefault();
			}
		}
	}

	public void PositionBlocksForContinueGame()
	{
		float yPos = 5f;
		for (int i = 0; i < transform.childCount; i++) 
		{
			transform.GetChild (i).localPosition = new Vector3 (0, yPos, 0);
			yPos += GameController.instance.blockDiff;
		}
	}

}
