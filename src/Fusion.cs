/*
 * Destroys its own game object when RemoveEffect is called.
 */
using UnityEngine;

public class Fusion : MonoBehaviour
{
    public void RemoveEffect()
    {
        Destroy(gameObject);
    }
}
