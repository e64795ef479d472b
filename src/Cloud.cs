/*
 * Moves its cloud left at 0.25 units per second and destroys it on touching a DespawnCloud-tagged
 * object.
 */
using UnityEngine;

public class Cloud : MonoBehaviour 
{
    void Update() 
    {
        transform.Translate(Vector2.left * Time.deltaTime * 0.25f); 
    }

    void OnCollisionEnter2D (Collision2D other)
    {
        if (other.gameObject.CompareTag("DespawnCloud"))
        {
            Destroy(this.gameObject);
        }
    }

}
