/*
 * The player's shooter. In the GAME state it follows a horizontal mouse or touch drag through its
 * Rigidbody2D and fires balls upward on a timer. Balls come from an inactive pool that
 * GameController.DestroyBall refills, or are instantiated, then are parented under activeBalls and
 * pushed by a force. Trigger contacts with pickups set BoosterManager flags and change
 * GameController's shot rate or power, while contacts with blocks advance GameController's
 * crossed-block count. After a rewarded continue, GameController resets it through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box : MonoBehaviour
{
    Rigidbody2D rb;

    [Header("Mouse Control Variables")]
    Vector2 mousePreviousPos, mouseCurrentPos;

    [Header("Box")]
    public GameObject box;
    public ParticleSystem boxBreakParticle;
    public GameObject BoxFlash;
    public TextMesh powerupText;
    public int numberOfBlocksCrossed;

    [Header("Ball")]
    public Transform activeBalls;
    public Transform nonActiveBalls;
    public GameObject ballPrefab;
    public GameObject multipleBallPrefab;
    public float timeForBall;
    /// <summary>
    /// Flips on every normal shot, so the balls alternate between 0.1 left and 0.1 right of the
    /// shooter's centre.
    /// </summary>
    bool leftShoot;

    float dragSensitivity = 1f;

    /// <summary>
    /// Set in Awake so GameController can reach the shooter, for example in ContinueGame.
    /// </summary>
    public static Box instance;
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();       
    }

    /// <summary>
    /// A touch can begin on a frame with no physics step (or while time is stopped), so its start
    /// is also read here, every frame; the drag itself is left to FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePreviousPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    private void FixedUpdate()
    {
        // The static state gates both shooting and dragging, so the shooter stays frozen in the
        // MENU, CONTINUE and GAMEOVER states.
        if (GameController.gameState == GameController.GameState.GAME) 
        {
            ShootBalls();
            if (Input.GetMouseButtonDown(0))
            {
                mousePreviousPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                mouseCurrentPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The box moves by the pointer's x change times dragSensitivity. For example, prev
                // 1.0 and cur 1.5 give distChange 0.5 and sign -1, so x grows by 0.5.
                float distChange = Mathf.Abs(mousePreviousPos.x - mouseCurrentPos.x);
                float sign = Mathf.Sign(mousePreviousPos.x - mouseCurrentPos.x);

                rb.MovePosition(new Vector3(transform.position.x + distChange * -sign * dragSensitivity, transform.position.y, 0f));

                //in each frame save current mosue position to previous mouse position
                mousePreviousPos = mouseCurrentPos;
            }
        }
    }

    public void ShootBalls()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. With a rate of 0.2 and a 0.02
        // step, a shot fires every 10 physics steps.
        timeForBall -= Time.deltaTime;
        if (timeForBall <= 0)
        {
            if (!BoosterManager._instance.isBallMultiply)
            {
                NormalShoot();
            }
            else
            {
                MultipleBallShoot();
            }
            // Resetting the timer, rather than adding to it, drops any time left over below zero.
            // The BallSpeed pickup lowers this rate.
            timeForBall = GameController.instance.ballShootRate;
        }
    }

    private void NormalShoot()
    {
        GameObject ball;
        // Reuses a ball that GameController.DestroyBall parked in the pool, and instantiates a new
        // one only when the pool is empty.
        if (nonActiveBalls.childCount != 0)
        {
            ball = nonActiveBalls.GetChild(0).gameObject;
        }
        else
        {
            ball = Instantiate(ballPrefab);
        }
        // Each ball keeps a local scale of one, so its size follows the activeBalls scale that
        // GameController.IncreaseBallSize and DecreaseBallSize set.
        ball.transform.parent = activeBalls;
        ball.transform.localScale = Vector3.one;

        if (!leftShoot)
        {
            ball.transform.localPosition = new Vector3(-0.1f, 0f, 0f);
            leftShoot = true;
        }
        else
        {
            ball.transform.localPosition = new Vector3(0.1f, 0f, 0f);
            leftShoot = false;
        }

        // The ball is activated before the force is added, so the force acts on a live body.
        ball.gameObject.SetActive(true);
        ball.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 500f));
    }

    //booster
    public void MultipleBallShoot()
    {
        GameObject ball,ball1,ball2;

        // Creates three new balls on every call and does not draw from the pool. The side balls
        // get 100 units of sideways force so the three fan out.
        ball = Instantiate(ballPrefab);
        ball1 = Instantiate(ballPrefab);
        ball2 = Instantiate(ballPrefab);

        ball1.transform.parent = activeBalls;
        ball.transform.parent = activeBalls;
        ball2.transform.parent = activeBalls;

        ball.transform.localScale = Vector3.one;
        ball1.transform.localScale = Vector3.one;
        ball2.transform.localScale = Vector3.one;

        ball.transform.localPosition = new Vector3(0, 0f, 0f);
        ball1.transform.localPosition = new Vector3(-0.45f, 0f, 0f);
        ball2.transform.localPosition = new Vector3(0.45f, 0f, 0f);

        ball.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 500f));
        ball1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100f, 500f));
        ball2.GetComponent<Rigidbody2D>().AddForce(new Vector2(100f, 500f));
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "BallMultiply")
        {           
            // Destroy takes effect at the end of the frame, so StartBoost below still receives the
            // pickup object.
            Destroy(collider.gameObject);

            BoosterManager._instance.isBallMultiply = true;
            BoosterManager._instance.StartBoost(collider.gameObject);
            powerupText.text = "Multiply";
            // Invoke runs on scaled time, so the label clears one second later unless the game is
            // paused.
            Invoke(nameof(HidePowerupText), 1f);
        }

        else if (collider.gameObject.tag == "BallSpeed")
        {
            Destroy(collider.gameObject);

            // Each pickup shortens the shot interval by 0.04; for example, 0.2 becomes 0.16.
            GameController.instance.ballShootRate -= 0.04f;
            BoosterManager._instance.isBallSpeed = true;
            BoosterManager._instance.StartBoost(collider.gameObject);
            powerupText.text = "Speed";
            Invoke(nameof(HidePowerupText), 1f);
        }

        else if (collider.gameObject.tag == "BallPower")
        {
            Destroy(collider.gameObject);

            // Doubles the damage of each ball, so 1 becomes 2 and then 4 on a second pickup.
            GameController.instance.ballPower *= 2;
            GameController.instance.IncreaseBallSize();
            BoosterManager._instance.isBallPower = true;
            BoosterManager._instance.StartBoost(collider.gameObject);
            powerupText.text = "Power";
            Invoke(nameof(HidePowerupText), 1f);

        }

        else if (collider.gameObject.tag == "BlockSmash")
        {
            Destroy(collider.gameObject);

            BoosterManager._instance.isBlockSmash = true;
            BoosterManager._instance.StartBoost(collider.gameObject);
            powerupText.text = "Smash";
            Invoke(nameof(HidePowerupText), 1f);
        }

        else if (collider.gameObject.tag == "Block")
        {
            // Blocks are not consumed here; each contact only raises the count that drives
            // GameController's scale-down at 10 and 15.
            GameController.instance.IncreaseNumberOfBlocksCrossed();
        }

    }

    void HidePowerupText()
    {
        powerupText.text = string.Empty;
    }

    public void StartPowerupFlash()
    {
        BoxFlash.SetActive(true);
    }

    public void StopPowerupFlash()
    {
        BoxFlash.SetActive(false);
    }

    public void DestroyBox()
    {
        box.SetActive(false);
        boxBreakParticle.Play();
    }

    public void SetBoxForContinueGame()
    {
        // Clears the stored pointer positions so a drag held from before the continue does not
        // jump the box.
        mousePreviousPos = Vector3.zero;
        mouseCurrentPos = Vector3.zero;

        transform.position = new Vector3(0f, -3f, 0f);
       
        box.SetActive(true);
    }



}
