/*
 * Keeps one persistent object that holds the fire sound and background music sources, which other
 * scripts reach through the static Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; set; }
    [Header("Put AudioSource Here")]
    public AudioSource FireSond;
    public AudioSource BackgroundMusic;

    void Awake()
    {
        Application.targetFrameRate = 60;   //60 frams execute for per second
        DontDestroyOnLoad(gameObject);
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A copy arriving with a later scene removes itself.
            Destroy(gameObject);
        }
    }
}
