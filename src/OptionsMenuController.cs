/*
 * Highlights the button for the current quality level at start and switches the level when another
 * button is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class OptionsMenuController : MonoBehaviour
{
    [SerializeField]
    Button[] qualityButtons;

    void Start()
    {
        int quality = QualitySettings.GetQualityLevel();
        SetQuality(quality);
    }

    public void SetQuality(int quality) {
        qualityButtons.ToList().ForEach(x => x.GetComponent<Image>().color = Color.white);
        // The level serves as an array index, so there must be a button for every level used. The
        // level is set only when it differs from the current one.
        qualityButtons[quality].GetComponent<Image>().color = new Color32(47, 77, 171, 255);
        if (QualitySettings.GetQualityLevel() != quality) {
            QualitySettings.SetQualityLevel(quality, true);
        }
    }
}
