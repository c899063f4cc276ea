/*
 * Drives the in-game pause menu through animator triggers. It leaves for scene 0 behind a loading
 * bar, either directly or after saving the game as a new entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    private Animator animator;
    [SerializeField]
    GameObject quitDialog;
    [SerializeField]
    GameObject LoadingScreen;
    [SerializeField]
    Slider slider;

    /// <summary>
    /// The Animator is fetched in Start, so the trigger methods need Start to have run first.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void ShowLoadMenu() {
        animator.SetTrigger("ShowLoadMenu");
    }

    public void BackToPauseMenu() {
        animator.SetTrigger("HideLoadMenu");
    }

    public void ShowPauseMenu() {
        animator.SetTrigger("ShowPauseMenu");
    }

    public void HidePauseMenu() {
        animator.SetTrigger("HidePauseMenu");
    }

    public void QuitClick() {
        quitDialog.SetActive(true);
    }

    public void Quit() {
        StartCoroutine(LoadYourAsyncScene());
    }

    public void SaveAndQuit() {
        SaveLoadController saveLoad = GameObject.Find("GameController").GetComponent<SaveLoadController>();
        // A null guid makes SaveGame add a new entry, and the scene starts loading only after the
        // save list has been written.
        StartCoroutine(saveLoad.SaveGame(null, () => {
            Quit();
        }));
    }   
    
    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(0);
        LoadingScreen.SetActive(true);

        while (!asyncLoad.isDone)
        {
            // Async progress stops at 0.9 before activation, so scaling by 0.9 lets the slider
            // reach 1.
            float progress = Mathf.Clamp01(asyncLoad.progress / 0.9f);
            slider.value = progress;
            yield return null;
        }
    }

    public void ShowHelp() {
        animator.SetTrigger("HidePauseMenu");
        GameController.GetInstance().ShowHelp();
    }
}
