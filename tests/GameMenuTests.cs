/*
 * Tests of the game's menus: first-run instructions, the radial and tabbed build menus, the price
 * panel, floor buttons, the transparent view, the pause menu, sound and tiered upkeep. Each test
 * starts from NewGame or NewPlayer and drives the UI by clicks, presses and waits. Whether a panel
 * is shown is judged by whether Find returns it, and menu states are read from
 * Animator.CurrentState and Host.SceneIndex.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Setup;

public class GameMenuTests
{
    /// <summary>
    /// A hidden or missing object gives null from Find, so it counts as not shown.
    /// </summary>
    static bool Shown(string name) => Find(name) != null;

    [Fact]
    public void InstructionsShowOnTheFirstRunOnlyAndAgainFromHelp()
    {
        // A fresh player counts as a first run: the instructions open instead of the main UI.
        NewPlayer();
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        Assert.True(Shown("ButtonsPage"));
        Assert.False(Shown("MainUI"));
        Player.Click("InstructionsNextButton");
        Assert.True(Shown("GesturesPage"));
        Assert.False(Shown("ButtonsPage"));
        Player.Click("InstructionsCloseButton");
        Assert.False(Shown("Instructions"));
        Assert.True(Shown("MainUI"));
        QuitToTheMainMenu();
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        Assert.False(Shown("Instructions"));
        Player.Click("PauseButton");
        Player.Click("HelpButton");
        Assert.True(Shown("ButtonsPage"));
        // Opening help from the pause menu also hides the pause menu.
        Assert.Equal("Hidden", Find<Animator>("PauseMenu").CurrentState);
    }

    [Fact]
    public void ARadialMenuReleaseInTheRingPicksTheElementAtThatAngleAndCloses()
    {
        NewGame();
        Player.Click("BuildMenuButton");
        int wall = System.Array.IndexOf(GameScene.RadialParts, BuildingPartType.Wall);
        // Ring elements lie at 80 - 45 × index degrees, 300 pixels out from the screen centre
        // (640, 360); index 2, for example, gives -10 degrees and a point near (935.4, 307.9).
        float angle = (80 - 45 * wall) * Mathf.Deg2Rad;
        var point = new Vector2(640 + 300 * Mathf.Cos(angle), 360 + 300 * Mathf.Sin(angle));
        Player.Press(point);
        Player.Release(point);
        Assert.Equal(BuildingPartType.Wall, GameController.GetInstance().ActivePart);
        // The wait lets the menu's closing finish before its absence is checked.
        Player.Wait(0.6f);
        Assert.False(Shown("BuildingMenu"));
    }

    [Fact]
    public void EachItemsMenuTabPicksAPartAndTheMenuClosesToTheMainUi()
    {
        NewGame();
        foreach (var (tab, item, part) in new[] { ("BuildTabButton", "DoorwayItem", BuildingPartType.Doorway),
            ("ItemsTabButton", "FurnaceItem", BuildingPartType.Furnace), ("TrapsTabButton", "LandMineItem", BuildingPartType.LandMine) })
        {
            Player.Click("ItemsMenuButton");
            Assert.False(Shown("MainUI"));
            Player.Click(tab);
            // A selected tab takes this blue.
            Assert.Equal(new Color32(47, 77, 171, 255), (Color32)Find<Image>(tab).color);
            Assert.True(Player.Click(item));
            Assert.Equal(part, GameController.GetInstance().ActivePart);
            Player.Wait(0.5f);
            Assert.False(Shown("ItemsMenu"));
            Assert.True(Shown("MainUI"));
        }
    }

    [Fact]
    public void ThePricePanelOpensOverTheMainUiAndClosesBackToIt()
    {
        NewGame();
        Player.Click("PriceButton");
        Assert.True(Shown("PriceDetail"));
        Assert.False(Shown("MainUI"));
        Assert.Equal("0", Find<Text>("Wood").text);
        Player.Click("PriceCloseButton");
        Player.Wait(0.5f);
        Assert.False(Shown("PriceDetail"));
        Assert.True(Shown("MainUI"));
    }

    [Fact]
    public void FloorButtonsShowTheBaseUpToAFloorOrAll()
    {
        var game = NewGame();
        // Parts are created and planted directly, without taps.
        game.InstantiateBuildingPart(BuildingPartType.Foundation, Vector3.zero, Quaternion.identity).Plant();
        game.InstantiateBuildingPart(BuildingPartType.Wall, new Vector3(1.5f, 1.4f, 0), Quaternion.Euler(0, 90, 0)).Plant();
        var upper = game.InstantiateBuildingPart(BuildingPartType.Floor, new Vector3(0, 2.4f, 0), Quaternion.identity);
        upper.Plant();
        Player.Click("FloorDownButton");
        // At the lowest floor the label reads 0, the floor above is hidden and the down button
        // locks; going up to all floors reads Inf. and locks the up button.
        Assert.Equal("0", Find<Text>("FloorLabel").text);
        Assert.False(upper.gameObject.activeSelf);
        Assert.False(Find<Button>("FloorDownButton").interactable);
        Player.Click("FloorUpButton");
        Assert.Equal("Inf.", Find<Text>("FloorLabel").text);
        Assert.True(upper.gameObject.activeSelf);
        Assert.False(Find<Button>("FloorUpButton").interactable);
    }

    [Fact]
    public void TransparentViewLocksTheBuildButtonsAndSwapsTheIcon()
    {
        NewGame();
        Player.Click("ChangeViewButton");
        Assert.False(Find<Button>("BuildMenuButton").interactable);
        Assert.False(Find<Button>("StabilityViewButton").interactable);
        Assert.Equal("transparent-view", Find<Image>("ChangeViewButton").sprite.name);
        Player.Click("ChangeViewButton");
        Assert.True(Find<Button>("ItemsMenuButton").interactable);
        Assert.Equal("normal-view", Find<Image>("ChangeViewButton").sprite.name);
    }

    [Fact]
    public void ThePauseMenuOpensItsSavePanelAndQuitsToTheMainMenu()
    {
        NewGame();
        var pause = Find<Animator>("PauseMenu");
        Player.Click("PauseButton");
        Assert.Equal("PauseMenu", pause.CurrentState);
        Player.Click("SaveLoadButton");
        Assert.Equal("SaveMenu", pause.CurrentState);
        Player.Click("SaveMenuBackButton");
        Player.Click("ResumeButton");
        Assert.Equal("Hidden", pause.CurrentState);
        Player.Click("PauseButton");
        Player.Click("QuitButton");
        Player.Click("QuitCancelButton");
        Assert.False(Shown("QuitDialog"));
        Player.Click("QuitButton");
        Player.Click("QuitConfirmButton");
        // Confirming the quit shows the loading screen first; after the wait, scene index 0 is
        // loaded.
        Assert.True(Shown("LoadingScreen"));
        Player.Wait(0.5f);
        Assert.Equal(0, Host.SceneIndex);
    }

    [Fact]
    public void TheMoreSectionSlidesAndClicksSoundUnlessSoundIsOff()
    {
        NewGame();
        // Clearing the list first means only this test's clicks are counted.
        Host.sounds.Clear();
        Player.Click("MoreButton");
        Assert.Equal("Open", Find<Animator>("MoreSection").CurrentState);
        Player.Click("MoreButton");
        Assert.Equal("Closed", Find<Animator>("MoreSection").CurrentState);
        Assert.Equal(new[] { "click", "click" }, Host.sounds);
        AudioListener.pause = true;
        Player.Click("MoreButton");
        // With the listener paused, the third click adds no sound.
        Assert.Equal(2, Host.sounds.Count);
    }

    [Theory]
    [InlineData(15, 150f)]
    [InlineData(16, 165f)]
    [InlineData(50, 675f)]
    [InlineData(51, 695f)]
    [InlineData(125, 2175f)]
    [InlineData(126, 2208f)]
    public void UpkeepIsChargedInTiersByPartCount(int count, float wood)
    {
        var game = NewGame();
        foreach (var i in Enumerable.Range(0, count))
            game.InstantiateBuildingPart(BuildingPartType.WoodenStorageBox, new Vector3(i % 12 * 2, 0, i / 12 * 2), Quaternion.identity).Plant();
        Assert.Equal(wood, game.CalculateUpkeepPrice().Wood, 0.1f);
    }
}
