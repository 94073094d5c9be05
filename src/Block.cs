/*
 * A numbered block that balls wear down. During play, each ball hit deactivates the ball; once the
 * row is low enough, the hit lowers the number by ball power, or clears it during block smash, and
 * adds score. The number sets the text and a colour between the controller's start and end
 * colours. A number of zero or less hides the block and plays a break effect until
 * SetBlockToDefault restores it.
 */
using UnityEngine;

public class Block : MonoBehaviour {


	SpriteRenderer blockSprite;
	public int startBlockNo;
	public int blockNo;
	TextMesh numberText;

	void Start () {

		blockSprite = GetComponent<SpriteRenderer>();
		numberText = transform.GetChild(0).GetComponent<TextMesh>();
		SetIntialBlock();
	}

	void SetIntialBlock()
	{
		// Int Random.Range excludes its upper bound, so the first number is minBlockNumber or
		// minBlockNumber+1.
		int n = Random.Range(GameController.instance.minBlockNumber, GameController.instance.minBlockNumber+2);
		SetBlockColor(n);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (GameController.gameState == GameController.GameState.GAME)
		{
			if (collider.tag == "Ball")
			{
				collider.gameObject.SetActive(false);
				GameController.instance.DestroyBall (collider.transform);

				// Damage counts only at or below y = 5 plus half a block height; above that the
				// ball is still spent.
				if (transform.parent.localPosition.y <= 5 + GameController.instance.blockHeight/2)
				{
					if (!BoosterManager._instance.isBlockSmash)
					{
						int _power = GameController.instance.ballPower;
						SetBlockColor(blockNo - _power);
						GameController.instance.IncreaseScore(_power);
					}
					else
					{
						GameController.instance.IncreaseScore(blockNo);
						SetBlockColor(0);
					}
				}
				
			}
			else if (collider.gameObject.tag =="Box")
			{
				Debug.Log(collider.name);
				collider.transform.parent.GetComponent<Box>().DestroyBox();
				GameController.instance.Gameover();
			}
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		Debug.Log(collision.gameObject.tag);
	}

	public void SetBlockColor(int number)
	{
		if (number > 0)
		{
			blockNo = number;
			numberText.text = number.ToString();
			// Example: blockNo 25 with TotalNumbers 50 gives 0.5, halfway between the two colours.
			float ratioDivided = (float)blockNo / GameController.instance.TotalNumbers;
			blockSprite.color = Color.Lerp(GameController.instance.startColor, GameController.instance.endColor, ratioDivided);
		}
		else
		{
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<BoxCollider2D> ().enabled = false;
			numberText.gameObject.SetActive(false);
			GameController.instance.PlayBlockBreakParticle (transform);
		}
	}
		
	public void SetBlockToDefault()
	{
		GetComponent<Collider2D> ().enabled = true;
		GetComponent<SpriteRenderer> ().enabled = true;
		numberText.gameObject.SetActive (true);
	}


}
