/*
 * Toggles the instruction screens: showing hides the main UI and opens the buttons page, Next
 * moves to the gestures page, Close restores the main UI.
 */
using UnityEngine;

public class InstructionController : MonoBehaviour
{
    [SerializeField]
    GameObject buttonsPanel;
    [SerializeField]
    GameObject gesturesPanel;
    [SerializeField]
    private GameObject MainUi;

    public void NextClick()
    {
        buttonsPanel.SetActive(false);
        gesturesPanel.SetActive(true);
    }
    public void CloseClick()
    {
        this.gameObject.SetActive(false);
        MainUi.SetActive(true);
    }

    public void ShowInstructions()
    {
        MainUi.SetActive(false);
        buttonsPanel.SetActive(true);
        gesturesPanel.SetActive(false);
        this.gameObject.SetActive(true);
    }
}
