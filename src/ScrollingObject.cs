/*
 * Moves the object with its Rigidbody2D at GameController's scrollSpeed along y. The velocity is
 * set once when the GAME state is seen and zeroed in the CONTINUE state, which lets the next GAME
 * state start it again.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
    private Rigidbody2D rb2d;
    /// <summary>
    /// Keeps FixedUpdate from reassigning the velocity on every physics step while the game is
    /// running.
    /// </summary>
    private bool isScrolling;
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (GameController.gameState == GameController.GameState.GAME &&  ! isScrolling)
        {
            isScrolling = true;
            rb2d.velocity = new Vector2(0, GameController.instance.scrollSpeed);
        }

        if(GameController.gameState == GameController.GameState.CONTINUE)
        {
            rb2d.velocity = Vector3.zero;
            isScrolling = false;
        }
    }
}
