/*
 * A price panel that, when shown, asks GameController for a build price and an upkeep price and
 * writes each resource amount into its text field. Showing activates the panel and fires
 * "TriggerMenu". Hiding fires the same trigger, and Deactivate returns to the main UI through the
 * parent's UiController before turning the panel off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceDetailController : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private Text woodText;
    [SerializeField]
    private Text stoneText;
    [SerializeField]
    private Text MetalFragmentText;
    [SerializeField]
    private Text HqMetalText;
    [SerializeField]
    private Text GearsText;
    [SerializeField]
    private Text RopeText;
    [SerializeField]
    private Text LowGradeFuelText;
    [SerializeField]
    private Text ClothText;
    [SerializeField]
    private Text CharcoalText;
    [SerializeField]
    private Text SulfurText;
    [SerializeField]
    private Text MetalPipeText;
    [SerializeField]
    private Text EmptyPropaneTankText;
    [SerializeField]
    private Text CCTVCameraText;
    [SerializeField]
    private Text TargetingComputerText;
    [SerializeField]
    private Text ScrapText;

    [SerializeField]
    private Text upkeepWoodText;
    [SerializeField]
    private Text upkeepStoneText;
    [SerializeField]
    private Text upkeepMetalFragmentText;
    [SerializeField]
    private Text upkeepHqMetalText;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Prices are calculated fresh on every show, so the figures match the game state at that
    /// moment.
    /// </summary>
    private void GetPrice() {
        PartPrice pp = GameController.GetInstance().CalculatePrice();
        // "N0" gives whole numbers with the current culture's group separators; for example, 12345
        // shows as "12,345" in English.
        woodText.text = pp.Wood.ToString("N0");
        stoneText.text = pp.Stone.ToString("N0");
        MetalFragmentText.text = pp.Metal.ToString("N0");
        HqMetalText.text = pp.HQMetal.ToString("N0");
        GearsText.text = pp.Gears.ToString("N0");
        RopeText.text = pp.Rope.ToString("N0");
        LowGradeFuelText.text = pp.LowGradeFuel.ToString("N0");
        ClothText.text = pp.Cloth.ToString("N0");
        CharcoalText.text = pp.Charcoal.ToString("N0");
        SulfurText.text = pp.Sulfur.ToString("N0");
        MetalPipeText.text = pp.MetalPipe.ToString("N0");
        EmptyPropaneTankText.text = pp.EmptyPropaneTank.ToString("N0");
        CCTVCameraText.text = pp.CCTVCamera.ToString("N0");
        TargetingComputerText.text = pp.TargetingComputer.ToString("N0");
        ScrapText.text = pp.Scrap.ToString("N0");

        // Upkeep fills only the wood, stone, Metal and HQMetal fields.
        PartPrice upkeepPp = GameController.GetInstance().CalculateUpkeepPrice();
        upkeepWoodText.text = upkeepPp.Wood.ToString("N0");
        upkeepStoneText.text = upkeepPp.Stone.ToString("N0");
        upkeepMetalFragmentText.text = upkeepPp.Metal.ToString("N0");
        upkeepHqMetalText.text = upkeepPp.HQMetal.ToString("N0");
    }

    public void ShowPriceDetail()
    {
        // Activation comes first because the Animator on an inactive object does not respond to
        // the trigger.
        gameObject.SetActive(true);
        animator.SetTrigger("TriggerMenu");
        GetPrice(); 
    }

    public void HidePriceDetail()
    {
        // The panel stays active after this call, and only Deactivate turns it off.
        animator.SetTrigger("TriggerMenu");
    }

    public void Deactivate()
    {
        transform.parent.GetComponent<UiController>().ShowMainUI();
        gameObject.SetActive(false);
    }
}
