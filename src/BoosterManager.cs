/*
 * Spawns booster pickups and times the active one. StartBoost sets a five-second timer and
 * destroys the other pickups. Update counts down, flashes the box in the last two seconds, then
 * clears an effect flag and restores stored values.
 */
using UnityEngine;

public class BoosterManager : MonoBehaviour {

	public GameObject[] boosters;
	public static BoosterManager _instance;
	float[] xPositions = new float[] {-2f,-1,0,1,2};
	public bool isBooster;
	public bool isBallMultiply;
	public bool isBallSpeed;
	public bool isBallPower;
	public bool isBlockSmash;

	float totalBoosterTime = 5f;
	float boosterTime ;
	void Awake(){
		_instance = this;
	}

	void Update () {
		if (isBooster)
		{
			boosterTime -= Time.deltaTime;

			if (boosterTime <= 2)
			{
				Box.instance.StartPowerupFlash();
			}
			if (boosterTime <= 0)
			{
				isBooster = false;
				boosterTime = totalBoosterTime;
				Box.instance.StopPowerupFlash();
				// The else-if chain clears only the first set flag, in this order.
				if (isBallMultiply)
				{
					isBallMultiply = false;
				}
				else if (isBallSpeed)
				{
					isBallSpeed = false;
					GameController.instance.ballShootRate = MyUtils.GetFloat(MyConstants.BALL_SHOOT_RATE);
				}
				else if (isBallPower)
				{
					isBallPower = false;
					GameController.instance.ballPower = MyUtils.GetInt(MyConstants.SHOOTING_POWER);
					GameController.instance.DecreaseBallSize();
				}
				else if (isBlockSmash)
				{
					isBlockSmash = false;
				}
			}
		}
	}

	public void InstantiateBooster(float YPos)
	{
		// One chance in three, and no spawn while a booster is active.
		if (Random.Range (0, 3) == 0) 
		{
			if (!isBooster) 
			{
				int boosterNum = Random.Range (0, boosters.Length);
				GameObject go = Instantiate (boosters [boosterNum]);
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				float xPos = xPositions [Random.Range (0, xPositions.Length)];
				// Example: a row at 10 with blockDiff 8 gives a rounded Y between 12 and 16.
				float boosterYPos = Mathf.RoundToInt(Random.Range(YPos + 2,YPos + (GameController.instance.blockDiff-2)));
				go.transform.localPosition = new Vector3 (xPos, boosterYPos, 0);

			}
		}
	}

	public void StartBoost(GameObject boosterTaken)
	{
		isBooster = true;
		boosterTime = totalBoosterTime;
		// Moving the taken pickup to index 0 lets the loop from 1 destroy every other pickup but
		// keep it.
		boosterTaken.transform.SetAsFirstSibling ();
		for (int i = 1; i < transform.childCount; i++) 
		{
			Destroy (transform.GetChild (i).gameObject);
		}
	}
}
