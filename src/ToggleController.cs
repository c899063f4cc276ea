using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On/off switch of the options menu; its image shows whether it is on.
/// </summary>
public class ToggleController : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite onSprite;
    [SerializeField]
    private Sprite offSprite;

    private bool on;

    public bool isOn
    {
        get { return on; }
        set
        {
            on = value;
            image.sprite = on ? onSprite : offSprite;
        }
    }

    /// <summary>
    /// Wired on the toggle's button before the menu's setting click, so that click reads the new
    /// state.
    /// </summary>
    public void ToggleClick()
    {
        isOn = !isOn;
    }
}
