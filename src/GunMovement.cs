using UnityEngine;
using UnityEngine.SceneManagement;

public class GunMovement : MonoBehaviour
{
    public float RotationSpeed;
    public float ShootRotationSpeed;
    public GameObject Fire;
    public Transform FirePostion;
    float CurrentSpeed;
    
    // Start is called before the first frame update
    void Start()
    {
        CurrentSpeed = RotationSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        RotatePlayer();

        //This part is for resume The Player Speed after making Delay
        if(RotationSpeed > CurrentSpeed)
        {
            RotationSpeed = Mathf.Max(RotationSpeed - 10f, CurrentSpeed);
        }

        //This part is for Shooting the Fire and Check the (onGUI) after filling the Scren then don't allow to Shoot
        if(GameManager.onGui == false && Input.anyKeyDown)
        {
            if(GameManager.NumOfBullets > 0)
            {
                Shoot();
            }
        }   

    }

    void RotatePlayer()
    {
        transform.Rotate(Vector3.forward * RotationSpeed * Time.deltaTime);
    }

    void Shoot()
    {
        AudioManager.Instance.FireSond.Play();
        GameManager.Instance.ShowSmokeEffect(FirePostion.position);
        GameManager.Instance.ShowGunFireEffect();
        // Sets a temporary rotation speed that Update then winds back toward CurrentSpeed.
        RotationSpeed = ShootRotationSpeed;
        Debug.Log("Fire");
        Instantiate(Fire,FirePostion.position,transform.rotation);
    }
}
