using UnityEngine;

public class ObstacleMovement : MonoBehaviour
{
    public float MovementSpeed;
    // Update is called once per frame
    void Update()
    {
        // Orbits the world origin, so obstacles circle the centre however they are parented.
        transform.RotateAround(Vector3.zero,Vector3.forward,MovementSpeed * Time.deltaTime);
    }
}
