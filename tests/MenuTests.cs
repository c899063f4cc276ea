/*
 * Drives the main menu as a player would, through the Setup helpers: each test starts from
 * NewPlayer's empty settings, clicks buttons by object name and checks PlayerPrefs, UI components
 * and the global audio, quality and scene state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Setup;

public class MenuTests
{
    [Fact]
    public void StoredSettingsAreReadIntoTheTogglesAtStart()
    {
        NewPlayer();
        // Settings are stored as ints, 0 for off and 1 for on; StabilityOn is left unset, so its
        // toggle must show the default, which is on.
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetInt("FpsOn", 1);
        Player.Start();
        Assert.False(Find<ToggleController>("SoundToggle").isOn);
        Assert.True(Find<ToggleController>("StabilityToggle").isOn);
        Assert.True(Find<ToggleController>("FpsToggle").isOn);
        // Sound off takes effect at start by pausing the global AudioListener, not only by
        // unticking the toggle.
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void PlayLoadsAnEmptyGameBehindTheLoadingBar()
    {
        NewPlayer();
        Player.Click("PlayButton");
        Assert.True(Find("LoadingScreen").activeSelf);
        Host.Frame();
        // One frame after Play the bar has moved but need not be full, hence a range; half a
        // second of waiting then finishes the load into scene 1.
        Assert.InRange(Find<Slider>("LoadingBar").value, 0.3f, 1f);
        Player.Wait(0.5f);
        Assert.Equal(1, Host.SceneIndex);
        Assert.Empty(GameController.GetInstance().GetAllBuildingParts());
    }

    [Fact]
    public void TogglesAreStoredAndTakeEffectInTheGame()
    {
        NewPlayer();
        Player.Click("OptionsButton");
        Player.Click("SoundToggle");
        Player.Click("StabilityToggle");
        Player.Click("FpsToggle");
        // A fresh player starts with sound and stability on and the counter off, so one click on
        // each toggle gives 0, 0 and 1.
        Assert.Equal((0, 0, 1), (PlayerPrefs.GetInt("SoundOn"), PlayerPrefs.GetInt("StabilityOn"), PlayerPrefs.GetInt("FpsOn")));
        Assert.True(AudioListener.pause);
        Player.Click("OptionsBackButton");
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        Assert.False(GameController.GetInstance().StabilityOn);
        Assert.NotNull(Find("FpsCounter"));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void QualityButtonsSetAndMarkTheLevel()
    {
        NewPlayer();
        Player.Click("OptionsButton");
        Player.Click("LowQualityButton");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // The chosen button is tinted and the other reset to white; casting to Color32 compares
        // the tint as bytes.
        Assert.Equal(new Color32(47, 77, 171, 255), (Color32)Find<Image>("LowQualityButton").color);
        Assert.Equal(Color.white, Find<Image>("HighQualityButton").color);
    }

    [Fact]
    public void MenusAreReachedAndLeftAndQuitEndsTheGame()
    {
        NewPlayer();
        var menu = Find<Animator>("Canvas");
        Player.Click("OptionsButton");
        Assert.Equal("OptionsMenu", menu.CurrentState);
        Player.Click("OptionsBackButton");
        Player.Click("LoadButton");
        Assert.Equal("LoadMenu", menu.CurrentState);
        Player.Click("LoadBackButton");
        Assert.Equal("MainMenu", menu.CurrentState);
        Player.Click("QuitButton");
        Assert.True(Host.quitRequested);
    }
}
