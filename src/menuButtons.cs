/*
 * Button handlers for the main menu. They swap which panel is visible, start a game by loading one
 * of seven named map scenes, quit, and open external web pages. Start quits the application
 * straight away on Android and iPhone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuButtons : MonoBehaviour
{
    public GameObject newGamePanel;
    public GameObject loadGamePanel;
    public GameObject mainMenuPanel;
    public GameObject creditsPanel;

    private void Start()
    {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
                print("Sucks to suck");
                Application.Quit();
        }
    }
    /// <summary>
    /// Hides only the main panel; Back closes credits again.
    /// </summary>
    public void Credits(){
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }
    public void Exit(){
        Application.Quit();
    }
    /// <summary>
    /// Works from every sub-panel by hiding all three and showing the main panel.
    /// </summary>
    public void Back(){
        mainMenuPanel.SetActive(true);
        newGamePanel.SetActive(false);
        loadGamePanel.SetActive(false);
        creditsPanel.SetActive(false);
    }
    public void loadGames(){
        mainMenuPanel.SetActive(false);
        loadGamePanel.SetActive(true);
    }
    public void newGame(){
        newGamePanel.SetActive(true);
        mainMenuPanel.SetActive(false);
    }
    /// <summary>
    /// Each name must match a scene in the build settings exactly, or LoadScene fails to load it.
    /// </summary>
    public void loadMedi(){
        SceneManager.LoadScene("Mediterranean");
    }
    public void loadBrit(){
        SceneManager.LoadScene("British Isles");
    }
    public void loadCar(){
        SceneManager.LoadScene("Caribbean");
    }
    public void loadAsia(){
        SceneManager.LoadScene("Asia");
    }
    public void loadMidE(){
        SceneManager.LoadScene("Middle East");
    }
    public void loadCE(){
        SceneManager.LoadScene("Central Europe");
    }
    public void loadAP(){
        SceneManager.LoadScene("Appalachia");
    }
    /// <summary>
    /// Each of these opens a fixed address with the system's default handler, usually the browser.
    /// </summary>
    public void openYT(){
        Application.OpenURL("https://www.youtube.com/@CalviZo");
    }
    public void openBsky(){
        Application.OpenURL("https://bsky.app/profile/calvizo.bsky.social");
    }
    public void openDiscord(){
        Application.OpenURL("https://discord.com/invite/EXAMPLE");
    }
    public void openSteam(){
        Application.OpenURL("https://store.steampowered.com/app/3438800/Doodle_Empires/");
    }
    public void openWiki(){
        Application.OpenURL("https://doodleempires.miraheze.org/wiki/Main_Page");
    }
}
