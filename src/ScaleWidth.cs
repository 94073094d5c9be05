/*
 * Scales the object uniformly to one fifth of GameController's ScreenWidth at start, and again
 * whenever R is pressed.
 */
using UnityEngine;

public class ScaleWidth : MonoBehaviour
{
    void Start()
    {
        SetBoxSize();
    }

    public void SetBoxSize()
    {
        transform.localScale = Vector3.one * (GameController.instance.ScreenWidth / 5);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            SetBoxSize();
        }
    }
}
