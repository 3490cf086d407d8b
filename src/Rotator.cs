using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float RotateSpeed;
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * RotateSpeed * Time.deltaTime);
    }
}
