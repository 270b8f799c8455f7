/*
 * Drives MainMenu in scene 0. PlayGame must set the stored State back to 0 and show the load
 * screen, and one step must then open scene 1 with a mapCreat in it. QuitGame must mark the
 * application as quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PlayGameShowsLoadingThenLoadsTheGameAsAFreshRun()
    {
        PlayerPrefs.SetInt("State", 1);
        SceneManager.LoadScene(0);
        MainMenu menu = Find<MainMenu>();
        menu.PlayGame();
        Assert.Equal(0, PlayerPrefs.GetInt("State"));
        Assert.True(menu.LoadScreen.activeSelf);
        Engine.Step();
        Assert.Equal(1, Engine.ActiveScene);
        Assert.NotNull(Find<mapCreat>());
        NoErrors();
    }

    [Fact]
    public void QuitGameEndsTheProgram()
    {
        SceneManager.LoadScene(0);
        Find<MainMenu>().QuitGame();
        Assert.True(Application.HasQuit);
    }
}
