/*
 * Controls the in-level UI: the level label, bullet icons, boss power slider and end-of-level
 * transitions. Awake caches the bullet images from GunHolder's children and moves the Obstacles
 * object under the circle, so the circle's animation moves them too; Start shows the slider only
 * when a boss obstacle exists. Other scripts call UpdateBullets, UpdateBossPowerSlider, Gameover
 * and LevelComplete, and the last two start coroutines that switch scenes after a one-second
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; set; }
    public GameObject GameoverPanel;
    public GameObject GameCompletePanel;
    public GameObject GunHolder;
    public Slider BossPowerSlider;
    public Text LevelText;
    Image[] Bullet;
    Animator CircleAnimator;
    void Awake()
    {
        Instance = this;
        GameoverPanel.SetActive(false);
        GameCompletePanel.SetActive(false);
        // The build index serves as the level number, so scene 0 is the menu and scene 1 is Level
        // 1.
        LevelText.text = "Level "+SceneManager.GetActiveScene().buildIndex;
        Bullet = new Image[GunHolder.transform.childCount];
        CircleAnimator = GameObject.Find("circle").GetComponent<Animator>();
        
        GameObject.Find("Obstacles").transform.parent = CircleAnimator.transform;
        for(int i = 0 ; i < Bullet.Length ; i++)
        {
            Bullet[i] = GunHolder.transform.GetChild(i).GetComponent<Image>();
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        if(GameObject.FindWithTag("BossObstacle") != null)
        {
            BossPowerSlider.gameObject.SetActive(true);
            BossPowerSlider.maxValue = GameManager.bossPwr;
        }
        else
        {
            BossPowerSlider.gameObject.SetActive(false);
        }
        
    }

    public void Gameover()
    {
        StartCoroutine(OnGameover());
    }

    public void LevelComplete()
    {
        StartCoroutine(onLevelComplete());
    }
    public void RestartGame()
    {
        SceneManager.LoadScene(0);  
    }

    public void NextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);  
    }

    public void UpdateBullets(int NumOfBullet)
    {
        // Icons from index NumOfBullet upward turn black; for example, with 5 icons and 3 bullets
        // left, icons 3 and 4 darken. A negative count is clamped to 0.
        for(int i = NumOfBullet < 0 ? 0 : NumOfBullet ; i < Bullet.Length ; i++)
        {
            Bullet[i].color = Color.black;
        }
    }

    public void UpdateBossPowerSlider(int Value)
    {
        BossPowerSlider.value = Value;
    }


    //Switching Screens
    IEnumerator OnGameover()
    {
        yield return new WaitForSeconds(1f);        //This is for showing The Last State
        SceneManager.LoadScene(0);  
    }

    IEnumerator onLevelComplete()
    {
        CircleAnimator.SetTrigger("LevelEnd");
        // The saved best level only ever rises.
        if(PlayerPrefs.GetInt("BestLevel",0) < SceneManager.GetActiveScene().buildIndex)
        {
            PlayerPrefs.SetInt("BestLevel",SceneManager.GetActiveScene().buildIndex);
        }
        yield return new WaitForSeconds(1f);    //This is for Making Delay of a seond then Animation Played.
        // On the last scene in the build, the complete panel is shown instead of loading a scene
        // past the end.
        if(SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings - 1)  //This is for Check End of the Level, if it reach to end, animation Play and make Game completed panel to be activate 
        {
            Debug.Log("Level Complete");
            GameCompletePanel.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);  //Scene Switching fr the Level
        }
    }
}
