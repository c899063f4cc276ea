/*
 * A tabbed menu with three panels (build, items, traps). Each tab click shows its own panel, hides
 * the other two, colours its button blue and turns the other two white. Enabling the menu always
 * resets it to the build tab. Showing and hiding fire the same animator trigger, and Deactivate
 * hands control back to the main UI on the parent before turning the menu off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsMenu : MonoBehaviour
{
    private Animator animator;
    [SerializeField]
    private Button button01;
    [SerializeField]
    private Button button02;
    [SerializeField]
    private Button button03;
    [SerializeField]
    private GameObject BuildGO;
    [SerializeField]
    private GameObject ItemsGO;
    [SerializeField]
    private GameObject TrapsGO;

    public void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void OnEnable()
    {
        BuildClick();
    }

    public void BuildClick()
    {
        ItemsGO.SetActive(false);
        TrapsGO.SetActive(false);
        BuildGO.SetActive(true);
        button01.gameObject.GetComponent<Image>().color = new Color32(47, 77, 171, 255);
        button02.gameObject.GetComponent<Image>().color = Color.white;
        button03.gameObject.GetComponent<Image>().color = Color.white;
    }

    public void ItemsClick()
    {
        BuildGO.SetActive(false);
        TrapsGO.SetActive(false);
        ItemsGO.SetActive(true);
        button02.gameObject.GetComponent<Image>().color = new Color32(47, 77, 171, 255);
        button01.gameObject.GetComponent<Image>().color = Color.white;
        button03.gameObject.GetComponent<Image>().color = Color.white;
    }

    public void TrapsClick()
    {
        BuildGO.SetActive(false);
        ItemsGO.SetActive(false);
        TrapsGO.SetActive(true);
        button02.gameObject.GetComponent<Image>().color = Color.white;
        button01.gameObject.GetComponent<Image>().color = Color.white;
        button03.gameObject.GetComponent<Image>().color = new Color32(47, 77, 171, 255);
    }

    /// <summary>
    /// The object is activated before the trigger is fired so its Animator can run. Activation also
    /// calls OnEnable, which selects the build tab.
    /// </summary>
    public void ShowMenu()
    {
        gameObject.SetActive(true);
        animator.SetTrigger("TriggerMenu");
    }

    public void HideMenu()
    {
        // This only plays the animation, and the menu stays active until Deactivate is called.
        animator.SetTrigger("TriggerMenu");
    }

    public void Deactivate()
    {
        transform.parent.GetComponent<UiController>().ShowMainUI();
        gameObject.SetActive(false);
    }
}
