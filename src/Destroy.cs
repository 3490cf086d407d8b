/*
 * Removes its own game object when DestoryExlosion is called.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public void DestoryExlosion()
    {
        Destroy(gameObject);
    }
}
