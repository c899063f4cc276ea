/*
 * Tests of editing planted parts: selecting by tap, deleting, changing material, toggling code
 * locks, undo and redo, the price panel, the stability view and the floor and transparent views.
 * Parts are planted with Place or DragIn, then the tests click buttons by name through Player and
 * read parts, UI texts and sprite names. Player.Wait gives animations and delayed work such as
 * collapses time to finish before the next assertion.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BuildingPartType;
using static Setup;

public class EditTests
{
    /// <summary>
    /// A point that taps on the wall placed by Place(Wall, 0, -1.8f) hit, as the selection
    /// assertions show.
    /// </summary>
    static readonly Vector3 WallFace = new Vector3(0, 1.4f, -1.6f);

    [Fact]
    public void RemovingTheWallUnderAFloorCollapsesItAsOneUndoStep()
    {
        var game = NewGame();
        Place(Foundation, 0, 0);
        var wall = Place(Wall, 0, -1.8f);
        // A wall on a foundation gets 0.7, and the floor dragged onto the wall gets 0.7 × 0.7 =
        // 0.49.
        Assert.Equal(0.7f, wall.stability, 0.001f);
        DragIn(Floor, new Vector3(0, 0, -6), new Vector3(0, 2.4f, -1.42f));
        Assert.Equal(0.49f, Part(Floor).stability, 0.001f);
        Player.Tap(WallFace);
        Player.Click("DeleteButton");
        // After the wait, the floor has gone with its wall, so only the foundation is left.
        Player.Wait(0.5f);
        Assert.Single(game.GetAllBuildingParts());
        Player.Click("UndoButton");
        // A single undo brings back both the wall and the floor, with the floor's old stability.
        Assert.Equal(3, game.GetAllBuildingParts().Count);
        Assert.Equal(0.49f, Part(Floor).stability, 0.001f);
        Player.Click("RedoButton");
        // The redo repeats the deletion, and after the wait the floor has collapsed again.
        Player.Wait(0.5f);
        Assert.Single(game.GetAllBuildingParts());
    }

    [Fact]
    public void TheStabilityViewColoursPartsAndStabilityOffGivesOne()
    {
        NewGame();
        Place(Foundation, 0, 0);
        var wall = Place(Wall, 0, -1.8f);
        Player.Click("StabilityViewButton");
        Player.Wait(0.1f);
        Assert.Equal(Color.green, wall.GetComponent<MeshRenderer>().material.color);
        Assert.Equal("stability", Find<Image>("StabilityViewButton").sprite.name);
        Player.Click("StabilityViewButton");
        // Leaving the stability view puts back the part's shared stone material.
        Assert.StartsWith("Stone", wall.GetComponent<MeshRenderer>().sharedMaterial.name);

        NewPlayer();
        Player.Click("OptionsButton");
        // With the stability option turned off for this fresh player, every part gets stability 1.
        Player.Click("StabilityToggle");
        Player.Click("OptionsBackButton");
        Play();
        var foundation = Place(Foundation, 0, 0);
        Assert.Equal(1, Place(Wall, 0, -1.8f).stability);
        Player.Click("StabilityViewButton");
        Player.Tap(WallFace);
        Player.Click("DeleteButton");
        Player.Wait(0.1f);
        // With stability off, deleting the wall must still leave the foundation coloured green in
        // the stability view.
        Assert.Equal(Color.green, foundation.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void ATapSelectsConfirmGivesTheChosenMaterialAndDeleteRemoves()
    {
        var game = NewGame();
        Place(Foundation, 0, 0);
        var wall = Place(Wall, 0, -1.8f);
        Player.Tap(WallFace);
        Assert.Contains(wall, game.selection);
        Player.Tap(WallFace);
        // A second tap on a selected part deselects it.
        Assert.Empty(game.selection);
        Player.Tap(WallFace);
        Player.Click("SheetMetalButton");
        Player.Click("PlantButton");
        Assert.Equal(MaterialType.SheetMetal, wall.materialType);
        Assert.StartsWith("SheetMetal", wall.GetComponent<MeshRenderer>().sharedMaterial.name);
        // Confirming applies the chosen material and clears the selection.
        Assert.Empty(game.selection);
        Player.Tap(WallFace);
        Player.Click("DeleteButton");
        Player.Wait(0.1f);
        Assert.Single(game.GetAllBuildingParts());
    }

    [Fact]
    public void ConfirmLeavesPartsThatTakeNoMaterialAsTheyAre()
    {
        var game = NewGame();
        Place(Foundation, 0, 0);
        Place(Doorway, 0.6f, -1.8f);
        var door = Place(WoodenDoorCodeLock, 0, -1.8f);
        Player.Tap(new Vector3(0, 1.2f, -1.6f));
        Player.Click("PlantButton");
        Assert.Empty(game.selection);
        // A door takes no material, so confirming leaves it at None; the price panel then shows
        // 385 wood.
        Assert.Equal(MaterialType.None, door.materialType);
        Player.Click("PriceButton");
        Assert.Equal("385", Find<Text>("Wood").text);
    }

    [Fact]
    public void UndoAndRedoReplayBuildsAndTheirButtonsFollow()
    {
        var game = NewGame();
        // With no history, undo starts disabled.
        Assert.False(Find<Button>("UndoButton").interactable);
        Place(Foundation, 0, 0);
        Place(Wall, 0, -1.8f);
        Assert.True(Find<Button>("UndoButton").interactable);
        Assert.False(Find<Button>("RedoButton").interactable);
        Player.Click("UndoButton");
        Player.Click("UndoButton");
        Assert.Empty(game.GetAllBuildingParts());
        Assert.False(Find<Button>("UndoButton").interactable);
        Player.Click("RedoButton");
        Player.Click("RedoButton");
        // Two redos restore both parts, and the wall gets back its 0.7 stability.
        Assert.Equal(2, game.GetAllBuildingParts().Count);
        Assert.Equal(0.7f, Part(Wall).stability, 0.001f);
        Assert.False(Find<Button>("RedoButton").interactable);
        Player.Tap(WallFace);
        Player.Tap(new Vector3(0, 0.4f, 1.4f));
        Player.Click("DeleteButton");
        Player.Click("UndoButton");
        Player.Click("UndoButton");
        Player.Wait(0.1f);
        // Two undos after the delete must leave only the foundation.
        Assert.Equal(Foundation, Assert.Single(game.GetAllBuildingParts()).PartType);
    }

    [Fact]
    public void ANewGameStartsWithNoHistory()
    {
        NewGame();
        Place(Foundation, 0, 0);
        QuitToTheMainMenu();
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        // Returning to the main menu and playing again must clear undo and redo.
        Assert.False(Find<Button>("UndoButton").interactable);
        Assert.False(Find<Button>("RedoButton").interactable);
    }

    [Fact]
    public void CodelocksGoOnAndOffTheSelectionAndTheGhostAndCostMetal()
    {
        var game = NewGame();
        Place(Foundation, 0, 0);
        Place(Foundation, 3.2f, 0);
        Place(Doorway, 0.6f, -1.8f);
        Place(Doorway, 3.6f, -1.8f);
        var first = Place(WoodenDoorCodeLock, 0, -1.8f);
        var second = Place(WoodenDoorCodeLock, 3, -1.8f);
        // Two locked doors show 200 metal and none once both are unlocked, so each lock costs 100.
        Assert.Equal("200", MetalOnThePricePanel());
        Player.Tap(new Vector3(0, 1.2f, -1.55f));
        Assert.Equal("lock", Find<Image>("CodelockButton").sprite.name);
        Player.Click("CodelockButton");
        Assert.False(first.IsCodeLockActive);
        Assert.Equal("unlock", Find<Image>("CodelockButton").sprite.name);
        Player.Tap(new Vector3(3, 1.2f, -1.55f));
        // A selection that mixes locked and unlocked doors shows the lock-unlock icon.
        Assert.Equal("lock-unlock", Find<Image>("CodelockButton").sprite.name);
        Player.Tap(new Vector3(0, 1.2f, -1.55f));
        Player.Click("CodelockButton");
        Assert.False(second.IsCodeLockActive);
        Player.Click("PlantButton");
        // After planting, the code lock button is gone, because nothing is selected.
        Assert.False(Find("CodelockButton"));
        Assert.Equal("0", MetalOnThePricePanel());

        Pick(ArmoredDoorCodeLock);
        Player.Tap(new Vector3(-6, 0, -6));
        Assert.Equal("lock", Find<Image>("CodelockButton").sprite.name);
        Player.Click("CodelockButton");
        Assert.False(Ghost.IsCodeLockActive);
        Player.Click("CodelockButton");
        // Before it is planted, a ghost toggles its lock like a planted door does.
        Assert.True(Ghost.IsCodeLockActive);
    }

    /// <summary>
    /// Opens the price panel, reads the metal total, then closes it, waiting 0.5 so the panel has
    /// shut before the test goes on.
    /// </summary>
    static string MetalOnThePricePanel()
    {
        Player.Click("PriceButton");
        var metal = Find<Text>("MetalFragment").text;
        Player.Click("PriceCloseButton");
        Player.Wait(0.5f);
        return metal;
    }

    [Fact]
    public void ThePricePanelTotalsTheBuildCostAndUpkeep()
    {
        NewGame();
        Place(Foundation, 0, 0);
        Place(Wall, 0, -1.8f);
        Player.Click("PriceButton");
        // A foundation and a wall cost 600 stone and 100 wood, with an upkeep of 60 stone and no
        // wood.
        Assert.Equal("600", Find<Text>("Stone").text);
        Assert.Equal("100", Find<Text>("Wood").text);
        Assert.Equal("60", Find<Text>("UpkeepStone").text);
        Assert.Equal("0", Find<Text>("UpkeepWood").text);
    }

    [Fact]
    public void FloorsAndTransparentViewHideTheBaseOrLetTapsThrough()
    {
        var game = SmallBase();
        Player.Click("FloorDownButton");
        // Stepping down a floor hides the upper floor by deactivating it.
        Assert.False(Part(Floor).gameObject.activeSelf);
        Player.Click("FloorUpButton");
        Player.Click("ChangeViewButton");
        // The transparent view turns off the wall's collider, so a tap on the wall selects
        // nothing.
        Assert.False(Part(Wall).GetComponent<Collider>().enabled);
        Player.Tap(new Vector3(1.45f, 1.4f, 0));
        Assert.Empty(game.selection);
        Player.Click("ChangeViewButton");
        Assert.True(Part(Wall).GetComponent<Collider>().enabled);
    }
}
