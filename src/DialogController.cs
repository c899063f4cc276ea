using System;
using UnityEngine;

/// <summary>
/// Confirm dialog: the action given to ShowDialog runs only when the player confirms.
/// </summary>
public class DialogController : MonoBehaviour
{
    private Action onConfirm;

    public void ShowDialog(Action action)
    {
        onConfirm = action;
        gameObject.SetActive(true);
    }

    public void ConfirmClick()
    {
        gameObject.SetActive(false);
        if (onConfirm != null)
        {
            onConfirm();
        }
    }

    public void CancelClick()
    {
        gameObject.SetActive(false);
    }
}
