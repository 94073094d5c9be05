/*
 * Leapfrogs the object upward: once the reference transform's y reaches this object's y plus
 * groundHorizontalLength, the object jumps up by twice that length.
 */
using UnityEngine;

public class RepositionBackground : MonoBehaviour
{
    public Transform reference;
    public float groundHorizontalLength;


    void Start()
    {

    }

    void Update()
    {
        if (reference.position.y >= transform.position.y + groundHorizontalLength)
        {
            RespositionBG();
        }
    }

    private void RespositionBG()
    {
        // For example, with a length of 10 and the object at y 0, the object moves to y 20 once
        // the reference reaches y 10.
        Vector2 groundOffSet = new Vector2(0, groundHorizontalLength * 2);
        transform.position = (Vector2)transform.position + groundOffSet;
    }
}
