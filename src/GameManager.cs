using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; set; }
    [Header("Paricle Effects")]
    public GameObject ExplosionEffect;
    public GameObject SmokeEffect;
    Animator FireAnimation;

    public int NumOfFire;
    public int BossPower;

    public static int TotalFire;
    public static int NumOfShooted;
    public static int NumOfBullets;
    public static int bossPwr;

    public static bool isBossThere;
    public static bool onGui;

    /// <summary>
    /// Runs before Start so bossPwr is ready when UIManager.Start sets the slider maximum.
    /// </summary>
    void Awake()
    {
        Instance = this;
        // Needs an object named "Gun" with an Animator on it or on a child; otherwise this throws.
        FireAnimation = GameObject.Find("Gun").GetComponentInChildren<Animator>();
        bossPwr = BossPower;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Information About The Gun Fires
        TotalFire = NumOfFire;

        // Show Bullet Indication
        NumOfBullets = UIManager.Instance.GunHolder.transform.childCount;

        // Check Is GUI on or Not And Should restrict the Gun Fire
        onGui = false;

        // Shoout Indication
        NumOfShooted = 0;
    }

    //For Making Explosion Effect
    public void ShowExplosionEffect(Vector2 Position)
    {
        Instantiate(ExplosionEffect,Position,Quaternion.identity);
    }

    public void ShowSmokeEffect(Vector2 Position)
    {
        Instantiate(SmokeEffect,Position,Quaternion.identity);
    }

    public void ShowGunFireEffect()
    {
        FireAnimation.SetTrigger("Shoot");
    }
}
