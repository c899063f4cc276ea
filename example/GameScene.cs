// The host's part: scene 1, the game, built in code as the scene file would hold it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>Part types of the radial build menu, clockwise from the top.</summary>
    public static readonly BuildingPartType[] RadialParts =
    {
        BuildingPartType.Foundation, BuildingPartType.Wall, BuildingPartType.Doorway, BuildingPartType.Window,
        BuildingPartType.Floor, BuildingPartType.StairsU, BuildingPartType.Roof, BuildingPartType.FoundationTriangle
    };

    public static void Create()
    {
        Build.Camera(new Vector3(0, 20, -20), Quaternion.Euler(45, 0, 0));
        new GameObject("Dispatcher").AddComponent<UnityToolbag.Dispatcher>();
        var terrain = new GameObject("Terrain") { tag = "Terrain" };
        Build.Add<BoxCollider>(terrain, ("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(200, 1, 200)));
        var building = new GameObject("Building");
        var gameGo = new GameObject("GameController");
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = canvas.AddComponent<UiController>();

        var saveLoad = gameGo.AddComponent<SaveLoadController>();
        saveLoad.deleteDialog = Build.Dialog("DeleteDialog", canvas.transform);
        saveLoad.overrideDialog = Build.Dialog("OverrideDialog", canvas.transform);
        var loading = Build.LoadingScreen(canvas.transform, out var slider);
        var fps = Build.Label("FpsCounter", canvas.transform, "FPS").gameObject;

        var mainUi = Build.Node("MainUI", canvas.transform);
        var m = mainUi.transform;
        var plant = Build.Button("PlantButton", m, ui.ConfirmClick);
        var delete = Build.Button("DeleteButton", m, ui.DeleteClick);
        var undo = Build.Button("UndoButton", m, ui.UndoClick);
        var redo = Build.Button("RedoButton", m, ui.RedoClick);
        var codelockGo = Build.Node("CodelockButton", m);
        var codelock = Build.Add<CodelockController>(codelockGo, ("lockSprite", Build.Sprite("lock")),
            ("unlockSprite", Build.Sprite("unlock")), ("lockUnlockSprite", Build.Sprite("lock-unlock")));
        Build.Clicks(codelockGo, codelock.ButtonClick);
        var buildMenuButton = Build.Button("BuildMenuButton", m, ui.BuildMenuClick);
        var itemsMenuButton = Build.Button("ItemsMenuButton", m, ui.ItemsMenuClick);
        var stabilityGo = Build.Node("StabilityViewButton", m);
        var stabilityView = Build.Add<StabilityViewChanger>(stabilityGo, ("solidSprite", Build.Sprite("solid")),
            ("stabilitySprite", Build.Sprite("stability")), ("icon", stabilityGo.AddComponent<Image>()));
        var stabilityButton = Build.Clicks(stabilityGo, stabilityView.SetStability);
        var changeView = Build.Button("ChangeViewButton", m, ui.ChangeView);
        Build.Button("PriceButton", m, ui.ShowPriceDetail);
        Build.Button("PauseButton", m, ui.PauseButtonClick);

        var floors = Build.Node("FloorChanger", m).AddComponent<FloorChanger>();
        floors.label = Build.Label("FloorLabel", floors.transform);
        Build.Wire(floors, ("upButton", Build.Button("FloorUpButton", floors.transform, floors.UpClick)),
            ("downButton", Build.Button("FloorDownButton", floors.transform, floors.DownClick)));

        var more = Build.Node("MoreSection", m);
        Build.Animate(more, new AnimatorController().AddState("Closed").AddState("Open")
            .AddTransition("Closed", "Slide", "Open").AddTransition("Open", "Slide", "Closed"));
        var moreButton = Build.Button("MoreButton", more.transform);
        var moreSection = Build.Add<MoreSectionController>(more, ("moreButton", moreButton));
        moreButton.onClick.AddListener(moreSection.MoreButtonClick);

        var materials = Build.Node("MaterialChanger", m).AddComponent<MaterialChanger>();
        materials.buttons = new[] { "Wood", "Stone", "SheetMetal", "Armor", "Twig" }.Select((name, i) =>
        {
            var button = Build.Button(name + "Button", materials.transform, () => materials.MaterialButtonClick(i + 1));
            return Build.Add<MaterialChangerItem>(button.gameObject, ("thickGo", Build.Node("Tick", button.transform)));
        }).ToArray();

        var itemsMenu = ItemsMenu(canvas.transform);
        var buildMenu = BuildingMenu(canvas.transform);
        var price = PriceDetail(canvas.transform);
        var pause = PauseMenu(canvas.transform, loading, slider);

        var instructions = Build.Node("Instructions", canvas.transform, false).AddComponent<InstructionController>();
        var buttonsPage = Build.Node("ButtonsPage", instructions.transform);
        Build.Button("InstructionsNextButton", buttonsPage.transform, instructions.NextClick);
        var gesturesPage = Build.Node("GesturesPage", instructions.transform, false);
        Build.Button("InstructionsCloseButton", gesturesPage.transform, instructions.CloseClick);
        Build.Wire(instructions, ("buttonsPanel", buttonsPage), ("gesturesPanel", gesturesPage), ("MainUi", mainUi));

        Build.Wire(ui, ("plantButton", plant.gameObject), ("deleteButton", delete.gameObject), ("itemsMenu", itemsMenu), ("mainUi", mainUi),
            ("priceDetail", price), ("buildMenu", buildMenu), ("pauseMenu", pause), ("undoButton", undo), ("redoButton", redo),
            ("codelockButton", codelock), ("buildMenuButton", buildMenuButton), ("itemsMenuButton", itemsMenuButton),
            ("stabilityViewButton", stabilityButton), ("materialChanger", materials), ("normalViewSprite", Build.Sprite("normal-view")),
            ("transparentViewSprite", Build.Sprite("transparent-view")), ("changeViewIcon", changeView.GetComponent<Image>()));

        var effect = Host.MakePrefab(new GameObject("DestroyEffect"));
        Build.Add<GameController>(gameGo, ("prefabBank", Prefabs.Bank()), ("materialChanger", materials), ("buildingGo", building),
            ("destroyEffect", effect), ("fpsCounter", fps), ("instructionController", instructions));
        Build.Add<InputController>(gameGo, ("buildMenu", buildMenu));
    }

    static GameObject ItemsMenu(Transform canvas)
    {
        var go = Build.Node("ItemsMenu", canvas, false);
        Build.Animate(go, Build.Toggled("TriggerMenu"));
        var menu = go.AddComponent<ItemsMenu>();
        GameObject Tab(string name, params BuildingPartType[] parts)
        {
            var panel = Build.Node(name, go.transform);
            foreach (var part in parts)
            {
                var element = Build.Add<ItemsMenuElement>(Build.Node(part + "Item", panel.transform), ("partToSpawn", part));
                Build.Clicks(element.gameObject, element.OnClick);
            }
            return panel;
        }
        var structures = Enumerable.Range(0, (int)BuildingPartType.LargeWoodenBox).Select(i => (BuildingPartType)i).ToArray();
        var traps = new[] { BuildingPartType.ShotgunTrap, BuildingPartType.SnapTrap, BuildingPartType.FloorSpikes,
            BuildingPartType.LandMine, BuildingPartType.FlameTurret, BuildingPartType.AutoTurret };
        var items = Enumerable.Range((int)BuildingPartType.LargeWoodenBox, (int)BuildingPartType.WorkBench1 - (int)BuildingPartType.LargeWoodenBox + 1)
            .Select(i => (BuildingPartType)i).Except(traps).ToArray();
        Build.Wire(menu, ("BuildGO", Tab("BuildTab", structures)), ("ItemsGO", Tab("ItemsTab", items)), ("TrapsGO", Tab("TrapsTab", traps)),
            ("button01", Build.Button("BuildTabButton", go.transform, menu.BuildClick)),
            ("button02", Build.Button("ItemsTabButton", go.transform, menu.ItemsClick)),
            ("button03", Build.Button("TrapsTabButton", go.transform, menu.TrapsClick)));
        Build.Button("ItemsCloseButton", go.transform, menu.HideMenu);
        return go;
    }

    static BuildingMenu BuildingMenu(Transform canvas)
    {
        var go = Build.Node("BuildingMenu", canvas, false);
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Build.Animate(go, Build.Toggled("TriggerMenu"));
        var ring = Build.Node("Elements", go.transform);
        var menu = go.AddComponent<BuildingMenu>();
        foreach (var part in RadialParts)
        {
            var element = Build.Add<BuildingMenuElement>(Build.Node(part + "Element", ring.transform), ("partToSpawn", part));
            Build.Clicks(element.gameObject, element.OnClick);
            menu.elements.Add(element);
        }
        return menu;
    }

    static PriceDetailController PriceDetail(Transform canvas)
    {
        var go = Build.Node("PriceDetail", canvas, false);
        Build.Animate(go, Build.Toggled("TriggerMenu"));
        var price = go.AddComponent<PriceDetailController>();
        var texts = new[] { "woodText", "stoneText", "MetalFragmentText", "HqMetalText", "GearsText", "RopeText", "LowGradeFuelText",
            "ClothText", "CharcoalText", "SulfurText", "MetalPipeText", "EmptyPropaneTankText", "CCTVCameraText", "TargetingComputerText",
            "ScrapText", "upkeepWoodText", "upkeepStoneText", "upkeepMetalFragmentText", "upkeepHqMetalText" };
        Build.Wire(price, texts.Select(t => (t, (object)Build.Label(char.ToUpper(t[0]) + t.Substring(1, t.Length - 5), go.transform))).ToArray());
        Build.Button("PriceCloseButton", go.transform, price.HidePriceDetail);
        return price;
    }

    static MenuController PauseMenu(Transform canvas, GameObject loading, Slider slider)
    {
        var go = Build.Node("PauseMenu", canvas);
        Build.Animate(go, new AnimatorController().AddState("Hidden").AddState("PauseMenu").AddState("SaveMenu")
            .AddTransition("Hidden", "ShowPauseMenu", "PauseMenu").AddTransition("PauseMenu", "HidePauseMenu", "Hidden")
            .AddTransition("PauseMenu", "ShowLoadMenu", "SaveMenu").AddTransition("SaveMenu", "HideLoadMenu", "PauseMenu"));
        go.AddComponent<PauseMenuController>();
        var menu = go.AddComponent<MenuController>();
        var quitDialog = Build.Node("QuitDialog", go.transform, false);
        Build.Button("QuitConfirmButton", quitDialog.transform, menu.Quit);
        Build.Button("SaveAndQuitButton", quitDialog.transform, menu.SaveAndQuit);
        Build.Button("QuitCancelButton", quitDialog.transform, () => quitDialog.SetActive(false));
        Build.Wire(menu, ("quitDialog", quitDialog), ("LoadingScreen", loading), ("slider", slider));
        Build.Button("ResumeButton", go.transform, menu.HidePauseMenu);
        Build.Button("SaveLoadButton", go.transform, menu.ShowLoadMenu);
        Build.Button("HelpButton", go.transform, menu.ShowHelp);
        Build.Button("QuitButton", go.transform, menu.QuitClick);

        var saveMenu = Build.Node("SaveMenu", go.transform);
        var list = Build.Node("SaveList", saveMenu.transform);
        Build.ListItem<SaveItem>("NewSave", list.transform, (x, t) => Build.Button("NewSaveButton", t, x.ItemClick)).Default = true;
        var item = Build.ListItem<SaveItem>("SaveItem", null, (x, t) =>
        {
            Build.Button("SaveItemButton", t, x.ItemClick);
            Build.Button("SaveItemDeleteButton", t, x.DeleteItemClick);
        });
        Build.Add<SaveMenuController>(saveMenu, ("content", list), ("SaveItem", item));
        Build.Button("SaveMenuBackButton", saveMenu.transform, menu.BackToPauseMenu);
        return menu;
    }
}
