using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Escape toggles pause; the death menu appears whenever health reaches zero without the ring
/// power-up.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene loads; Mainmenu and Restart reset it along with time scale.
    /// </summary>
    public static bool GameIsPause = false;
    public GameObject pauseMenu;
    public GameObject Diedmenu;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPause)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
        // Checked every frame, so the death menu is re-shown each frame while the condition holds.
        if(PlayerManager.Instance.HeroHealth <= 0 && !PlayerManager.Instance.IsRing)
        {
            Diedmenu.SetActive(true);
        }
    }

    public void Resume()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        GameIsPause = false;
    }

    public void Pause()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0f;
        GameIsPause = true;
    }

    public void Mainmenu()
    {
        GameIsPause = false;
        Time.timeScale = 1f;
        // Time scale must be restored first, since it also persists across scene loads.
        SceneManager.LoadScene(0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Reloads the game scene, running and unpaused, as Mainmenu does.
    /// </summary>
    public void Restart()
    {
        Diedmenu.SetActive(false);
        GameIsPause = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    public void Dead()
    {
        Diedmenu.SetActive(true);
    }

}
