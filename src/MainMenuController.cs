/*
 * Runs the title screen. Awake applies the stored sound, stability and FPS settings to the toggles
 * and the audio, and the menu buttons switch animator states. Play and load store a path in
 * StaticGameState, then load scene 1 asynchronously behind a loading screen with a progress
 * slider. Setting clicks write each toggle's current value back to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject LoadingScreen;
    [SerializeField]
    private Slider slider;
    [SerializeField]

    ToggleController SoundSettings; //0 - OFF, 1 - ON
    [SerializeField]
    ToggleController StabilitySettings; //0 - OFF, 1 - ON
    [SerializeField]
    ToggleController FpsSettings; //0 - OFF, 1 - ON

    private void Awake()
    {
        // Missing keys default to sound on, stability on and FPS display off.
        bool sound = PlayerPrefs.GetInt("SoundOn", 1) == 1;
        bool stability = PlayerPrefs.GetInt("StabilityOn", 1) == 1;
        bool fps = PlayerPrefs.GetInt("FpsOn", 0) == 1;

        SoundSettings.isOn = sound;
        StabilitySettings.isOn = stability;
        FpsSettings.isOn = fps;

        // ChangeSound takes a pause flag, so the stored setting is negated: sound on means audio
        // is not paused.
        Camera.main.GetComponent<PlaySound>().ChangeSound(!sound);
    }

    public void PlayClick()
    {
        // An empty path makes the next scene start fresh without loading a saved file.
        StaticGameState.LoadPath = string.Empty;
        StartCoroutine(LoadYourAsyncScene());
    }

    public void LoadFile(string file) {
        Debug.Log(string.Format("Loading file: {0}", file));
        StaticGameState.LoadPath = file;
        StartCoroutine(LoadYourAsyncScene());
    }

    public void QuitClick() {
        Application.Quit();
    }

    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1); 
        LoadingScreen.SetActive(true);

        while (!asyncLoad.isDone)
        {   
            // Async loading reports at most 0.9 until the scene activates, so dividing by 0.9 lets
            // the slider reach full; for example, 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(asyncLoad.progress / 0.9f);
            slider.value = progress;
            yield return null;
        }
    }
    
    public void ShowMainMenu() {
        animator.SetTrigger("MainMenu");
    }

    public void ShowLoadMenu() {
        animator.SetTrigger("LoadMenu");
    }

    public void ShowOptionsMenu() {
        animator.SetTrigger("OptionsMenu");
    }

    public void SoundSettingClick() {
        Camera.main.GetComponent<PlaySound>().ChangeSound(!SoundSettings.isOn);
        PlayerPrefs.SetInt("SoundOn", (SoundSettings.isOn ? 1 : 0));
    }

    public void StabilitySettingClick()
    {
        PlayerPrefs.SetInt("StabilityOn", (StabilitySettings.isOn ? 1 : 0));
    }

    public void FpsSettingClick()
    {
        PlayerPrefs.SetInt("FpsOn", (FpsSettings.isOn ? 1 : 0));
    }
}
