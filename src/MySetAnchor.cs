/*
 * Pins the object's position to one of nine points on the screen edges, corners or centre, chosen
 * in the inspector. It converts viewport coordinates to world space through the main camera at
 * Start, and again whenever R is pressed.
 */
using UnityEngine;

public class MySetAnchor : MonoBehaviour
{

    public MyAnchorPoint _MyAnchorPoint;
    // Start is called before the first frame update
    void Start()
    {
        SetAnchorMethod();
    }

    // Update is called once per frame
    void Update()
    {
        // Re-applies the anchor on demand, for example after the screen size changes while the
        // game is running.
        if (Input.GetKeyDown(KeyCode.R))
        {
            SetAnchorMethod();
        }
    }

    void SetAnchorMethod()
    {
        if (_MyAnchorPoint == MyAnchorPoint.LeftBottom)
        {
            // Viewport (0,0) is the bottom-left and (1,1) the top-right of the screen. The z of 10
            // is the distance in front of the camera at which the world point is taken.
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.RightBottom)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.TopLeft)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.TopRight)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.CenterBottom)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.CenterTop)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.CenterLeft)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.5f, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.CenterRight)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.5f, 10));
        }
        else if (_MyAnchorPoint == MyAnchorPoint.Center)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
        }
    }

    /// <summary>
    /// Names the nine anchor points; SetAnchorMethod maps each one to its viewport coordinates, and
    /// any other value leaves the position unchanged.
    /// </summary>
    public enum MyAnchorPoint
    {
        LeftBottom,
        RightBottom,
        TopLeft,
        TopRight,
        CenterBottom,
        CenterTop,
        CenterLeft,
        CenterRight,
        Center
    }
}
