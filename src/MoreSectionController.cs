/*
 * Plays the "Slide" animation each time the more button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreSectionController : MonoBehaviour
{
    Animator animator;
    [SerializeField] Button moreButton;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void MoreButtonClick() {
        animator.SetTrigger("Slide");
    }
}
