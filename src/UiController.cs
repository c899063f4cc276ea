/*
 * Keeps the main building UI in step with the game state. LateUpdate reads GameController's active
 * part object and selection every frame and shows, hides or enables the plant, delete, material,
 * menu, undo, redo and codelock controls to match. The click handlers route user actions back to
 * GameController or CommandManager, and several of them destroy the active part object first so it
 * does not stay in the scene across a menu change, undo or redo. Transparent view is tracked by
 * GameController: ChangeView disables the menu buttons for it, and LateUpdate leaves them disabled
 * while it is on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    [SerializeField] private GameObject plantButton;
    [SerializeField] private GameObject deleteButton;

    [SerializeField] private GameObject itemsMenu;
    [SerializeField] private GameObject mainUi;
    [SerializeField] private PriceDetailController priceDetail;
    [SerializeField] private BuildingMenu buildMenu;
    [SerializeField] private MenuController pauseMenu;

    [SerializeField] private Button undoButton;
    [SerializeField] private Button redoButton;
    [SerializeField] private CodelockController codelockButton;

    [SerializeField] private Button buildMenuButton;
    [SerializeField] private Button itemsMenuButton;
    [SerializeField] private Button stabilityViewButton;

    [SerializeField] private MaterialChanger materialChanger;

    [SerializeField] private Sprite normalViewSprite;
    [SerializeField] private Sprite transparentViewSprite;
    [SerializeField] private Image changeViewIcon;

    /// <summary>
    /// Runs after the frame's Update calls, so the buttons reflect the selection and active part as
    /// they stand at the end of the frame.
    /// </summary>
    private void LateUpdate()
    {
        var activeGo = GameController.GetInstance().ActivePartGo;
        var selection = GameController.GetInstance().selection;

        //Plant button - active part ready to be placed or selection contains objects
        if (((activeGo != null && !plantButton.activeSelf && activeGo.GetComponent<BuildingPart>().CanBePlaced()) ||
             selection.Any()))
        {
            // Shown when an active part can be placed or anything is selected; the activeSelf test
            // in the condition only skips a redundant activation.
            plantButton.SetActive(true);
        }
        else if ((activeGo == null || !activeGo.GetComponent<BuildingPart>().CanBePlaced()))
        {
            // Hiding also needs an empty selection, so a selection keeps the button visible even
            // when the active part cannot be placed; with a placeable active part and the button
            // already shown, neither branch changes it.
            if (plantButton.activeSelf && !selection.Any())
            {
                plantButton.SetActive(false);
            }
        }

        //Delete button
        if (selection.Any() || activeGo != null)
        {
            if (!deleteButton.activeSelf) deleteButton.SetActive(true);
        }
        else if (!selection.Any() && activeGo == null && deleteButton.activeSelf) deleteButton.SetActive(false);


        // MATERIAL - chooseable - activeGo allows material change or selection contains such an object
        var showMaterialButton = (activeGo != null && activeGo.GetComponent<BuildingPart>().AllowMaterialChange) ||
                                 selection.Any(x => x.AllowMaterialChange);

        // On opening, the changer is given GameController's active material type as an int through
        // MaterialButtonClick; while it stays open it is not given it again.
        if (!materialChanger.gameObject.activeSelf && showMaterialButton)
        {
            materialChanger.gameObject.SetActive(true);
            materialChanger.MaterialButtonClick((int) GameController.GetInstance().ActiveMaterialType);
        }
        else if (materialChanger.gameObject.activeSelf && !showMaterialButton)
        {
            materialChanger.gameObject.SetActive(false);
        }

        // A selection and an active part are not kept together: selecting disables both menu
        // buttons and clears ActivePart every frame.
        if (selection.Any())
        {
            buildMenuButton.interactable = false;
            itemsMenuButton.interactable = false;
            GameController.GetInstance().ActivePart = null;
        }
        else if (!GameController.GetInstance().transparentView)
        {
            // Re-enabled only outside transparent view, because ChangeView disables these buttons
            // there and they must stay disabled.
            buildMenuButton.interactable = true;
            itemsMenuButton.interactable = true;
        }

        // Example: after one registered command and one undo, CommandManager's index is -1 with
        // one command stored, so undo is off and redo is on.
        undoButton.interactable = CommandManager.CanUndo();
        redoButton.interactable = CommandManager.CanRedo();

        ResolveCodelockButton();
    }

    /// <summary>
    /// Among selected parts only those with a codelock count. If they are mixed locked and
    /// unlocked, the combined sprite is used; if all are locked, the lock sprite; if all are
    /// unlocked, the unlock sprite. If none is lockable, the button is hidden. Without a selection
    /// the active part decides, and with neither the button is hidden.
    /// </summary>
    private void ResolveCodelockButton()
    {
        var selection = GameController.GetInstance().selection;
        var activeGo = GameController.GetInstance().ActivePartGo;

        if (selection.Any())
        {
            var lockable =
                selection.Where(x => x.HasCodelock).ToList();

            var containsLocked = lockable.Any(x => x.IsCodeLockActive);
            var containNotLocked = lockable.Any(x => !x.IsCodeLockActive);

            if (containsLocked && containNotLocked)
            {
                codelockButton.SetLockUnlockSprite();
                if (!codelockButton.gameObject.activeSelf) codelockButton.gameObject.SetActive(true);
            }
            else if (containsLocked && !containNotLocked)
            {
                codelockButton.SetLockSprite();
                if (!codelockButton.gameObject.activeSelf) codelockButton.gameObject.SetActive(true);
            }
            else if (!containsLocked && containNotLocked)
            {
                codelockButton.SetUnlockSprite();
                if (!codelockButton.gameObject.activeSelf) codelockButton.gameObject.SetActive(true);
            }
            else if (codelockButton.gameObject.activeSelf) codelockButton.gameObject.SetActive(false);
        }
        else if (activeGo != null)
        {
            var buildingPart = activeGo.GetComponent<BuildingPart>();
            if (!buildingPart.HasCodelock)
            {
                codelockButton.gameObject.SetActive(false);
                return;
            }

            if (buildingPart.IsCodeLockActive)
            {
                if (!codelockButton.gameObject.activeSelf)
                    codelockButton.gameObject.SetActive(true);
                codelockButton.SetLockSprite();
            }
            else
            {
                if (!codelockButton.gameObject.activeSelf)
                    codelockButton.gameObject.SetActive(true);
                codelockButton.SetUnlockSprite();
            }
        }
        else
        {
            codelockButton.gameObject.SetActive(false);
        }
    }


    public void ShowPriceDetail()
    {
        priceDetail.ShowPriceDetail();
        mainUi.SetActive(false);
    }

    /// <summary>
    /// Placing a placeable active part takes priority over confirming the selection; if neither
    /// applies nothing happens.
    /// </summary>
    public void ConfirmClick()
    {
        if (GameController.GetInstance().ActivePartGo != null &&
            GameController.GetInstance().ActivePartGo.GetComponent<BuildingPart>().CanBePlaced())
            GameController.GetInstance().PlantActiveGo();
        else if (GameController.GetInstance().selection.Any()) GameController.GetInstance().ConfirmSelection();
    }

    /// <summary>
    /// The selection is deleted through GameController; only with no selection is the active part's
    /// GameObject destroyed directly.
    /// </summary>
    public void DeleteClick()
    {
        if (GameController.GetInstance().selection.Any()) GameController.GetInstance().DeleteSelection();
        else if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
    }

    /// <summary>
    /// The active part object and selection are cleared before the history step, since undo can
    /// delete or re-create building parts, as BuildCommand and DestroyCommand do.
    /// </summary>
    public void UndoClick()
    {
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
        if (GameController.GetInstance().selection.Any()) GameController.GetInstance().ClearSelection();
        if (CommandManager.CanUndo())
        {
            CommandManager.Undo();
        }
    }

    public void RedoClick()
    {
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
        if (GameController.GetInstance().selection.Any()) GameController.GetInstance().ClearSelection();
        if (CommandManager.CanRedo())
        {
            CommandManager.Redo();
        }
    }

    /// <summary>
    /// Unlike BuildMenuClick, this hides the main UI while the items menu is open; ShowMainUI
    /// reactivates it.
    /// </summary>
    public void ItemsMenuClick()
    {
        itemsMenu.GetComponent<ItemsMenu>().ShowMenu();
        mainUi.SetActive(false);
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
    }

    public void BuildMenuClick()
    {
        buildMenu.ShowMenu();
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
    }

    public void ShowMainUI()
    {
        mainUi.SetActive(true);
    }

    public void PauseButtonClick()
    {
        pauseMenu.ShowPauseMenu();
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
    }

    /// <summary>
    /// transparentView is read before switching, so the branch taken depends on the view being
    /// left: from normal view it disables the build, items and stability buttons and enters
    /// transparent view, and the other branch restores them.
    /// </summary>
    public void ChangeView()
    {
        if (GameController.GetInstance().ActivePartGo != null)
            Destroy(GameController.GetInstance().ActivePartGo);
        // The chosen part type is cleared as well as its GameObject, so nothing stays selected for
        // placement in the new view.
        if (GameController.GetInstance().ActivePart.HasValue)
            GameController.GetInstance().ActivePart = null;
        var transparentView = GameController.GetInstance().transparentView;

        if (!transparentView)
        {
            //build menu and item menu button are disabled in transparent view
            buildMenuButton.interactable = false;
            itemsMenuButton.interactable = false;
            stabilityViewButton.interactable = false;

            changeViewIcon.sprite = transparentViewSprite;
            GameController.GetInstance().SetTransparentView();
        }
        else
        {
            buildMenuButton.interactable = true;
            itemsMenuButton.interactable = true;
            stabilityViewButton.interactable = true;

            changeViewIcon.sprite = normalViewSprite;
            GameController.GetInstance().SetNormalView();
        }
    }
}
