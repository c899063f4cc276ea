/*
 * A toggle button whose sprite and LockState change together through the three setters, and the
 * state decides what a click does. In the Locked state a click removes codelocks, and in Unlock or
 * Both it adds them. The change goes to the current selection if it has any items, otherwise to
 * the active part object if one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CodelockController : MonoBehaviour
{
    [SerializeField]
    private Sprite lockSprite;
    [SerializeField]
    private Sprite unlockSprite;
    [SerializeField]
    private Sprite lockUnlockSprite;

    Image image;

    LockState LockState = LockState.Locked;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void ButtonClick() {
        GameController gc = GameController.GetInstance();
        if (LockState == LockState.Locked)
        {
            // With an empty selection and no active part object, a click does nothing in any
            // state.
            if (gc.selection.Any()) gc.RemoveCodelockFromSelection();
            else if (gc.ActivePartGo != null) gc.RemoveCodelockFromActiveGo();
        }
        else if (LockState == LockState.Unlock || LockState == LockState.Both) { 
            if (gc.selection.Any()) gc.AddCodelockToSelection();
            else if (gc.ActivePartGo != null) gc.AddCodelockToActiveGo();
        }
    }

    public void SetLockSprite() {
        image.sprite = lockSprite;
        LockState = LockState.Locked;
    }

    public void SetUnlockSprite()
    {
        image.sprite = unlockSprite;
        LockState = LockState.Unlock;
    }

    public void SetLockUnlockSprite()
    {
        image.sprite = lockUnlockSprite;
        LockState = LockState.Both;
    }
}
