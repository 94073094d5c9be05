using UnityEngine;

public class ScaleWidthToScreenWidth : MonoBehaviour
{
    //scales the width of a sprite renderer so it fits the device width
    //useful for creating game backgrounds to fit all screen sizes

    private SpriteRenderer sr;

    void Start ()
    {
        Resize();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Resize();
        }
	}

    private void Resize()
    {
        sr = GetComponent<SpriteRenderer>();

        if (sr == null) return; //return if there is no sprite renderer to manage


        // Reset first so the sprite bounds read below are not affected by a previous scale.
        transform.localScale = new Vector3(1, 1, 1);


        //the width of the sprite with no scale applied
        float spriteWidth = sr.sprite.bounds.size.x;


        //the width and height of the screen
        float screenHeight = Camera.main.orthographicSize * 2f;
        // World width from the orthographic height and aspect ratio; for example size 5 at
        // 1080x1920 gives height 10 and width 5.625.
        float screenWidth = screenHeight / Screen.height * Screen.width;


        //update the scale of the transform so the sprite fits the screen width
        Vector3 theScale = transform.localScale;
        theScale.x = screenWidth / spriteWidth;
        // Y uses the x factor too so the sprite keeps its aspect ratio.
        transform.localScale = new Vector3(theScale.x, theScale.x, 0);
    }
}
