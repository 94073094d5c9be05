using UnityEngine;

public class BallDestroyer : MonoBehaviour
{
    public Transform nonActiveBalls;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only objects tagged "Ball" are recycled; other colliders entering the zone are ignored.
        if (collider.gameObject.tag == "Ball")
        {
            collider.gameObject.SetActive(false);
            // Reparenting under nonActiveBalls collects disabled balls there for later reuse; null
            // would detach to scene root.
            collider.transform.parent = nonActiveBalls;
        }
    }
}
