/*
 * Drives the main menu: it shows the saved best level, sets the music volume, opens and closes the
 * exit and shop panels, and starts the first level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 
public class MainMenuManager : MonoBehaviour
{
    public Text BestLevelText;
    public GameObject exitWarningPanel;
    public GameObject ShopPanel;
    
    private void Awake() 
    {
        // Shows 0 until a level has been completed.
        BestLevelText.text = "Level " + PlayerPrefs.GetInt("BestLevel",0);
        AudioManager.Instance.BackgroundMusic.volume = 0.01f;
    }
    
    //This is for start the Game
    public void PlayGame()
    {
        AudioManager.Instance.BackgroundMusic.volume = 0.1f;
        // Restarting music that is already playing makes it begin again from the start at the
        // raised volume.
        if(AudioManager.Instance.BackgroundMusic.isPlaying)
        {
            AudioManager.Instance.BackgroundMusic.Stop();
            AudioManager.Instance.BackgroundMusic.Play();
        }
        SceneManager.LoadScene(1);
    }

    //This is for exit The Game
    public void ShowExitGamePanel()
    {
        exitWarningPanel.SetActive(true);
    }

    public void Shop()
    {
        ShopPanel.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
    public void BackButton()
    {
        // Back closes the exit warning if it is showing; otherwise it closes the shop panel.
        if(exitWarningPanel.activeInHierarchy)
        {
            exitWarningPanel.SetActive(false);
        }
        else
        {
            ShopPanel.SetActive(false);
        }

    }
}
