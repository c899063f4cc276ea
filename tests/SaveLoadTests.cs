/*
 * Runs saving and loading end to end: a small build is saved from the pause menu, overwritten and
 * deleted, or saved on quit and reloaded after a restart. Checks go to the files in the persistent
 * data folder, the saves.xml index and the list buttons built for each save.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BuildingPartType;
using static Setup;

public class SaveLoadTests
{
    static string Folder => Application.persistentDataPath;
    /// <summary>
    /// Counts buttons of one name across all scene roots, which gives the number of save entries
    /// listed.
    /// </summary>
    static int ListedSaves(string button) => Host.Roots.SelectMany(r => r.GetComponentsInChildren<Button>()).Count(b => b.name == button);

    static GameController SmallHouse()
    {
        var game = NewGame();
        Place(Foundation, 0, 0);
        Place(Doorway, 0.6f, -1.8f);
        Place(WoodenDoorCodeLock, 0, -1.8f);
        DragIn(LargeWoodenBox, new Vector3(-4, 0, -4), new Vector3(-0.5f, 0.4f, 1));
        return game;
    }

    /// <summary>
    /// Describes each part by type, material, pose and parent and sorts the lines, so a reloaded
    /// game compares equal whatever order its parts come back in.
    /// </summary>
    static string[] Parts(GameController game) => game.GetAllBuildingParts().Select(p => p.PartType + " " + p.materialType + " "
        + p.transform.position + " " + p.transform.eulerAngles + " on " + p.transform.parent.name).OrderBy(x => x).ToArray();

    [Fact]
    public void TheSaveMenuSavesNewOverwritesAndDeletesAfterConfirming()
    {
        SmallHouse();
        Player.Click("PauseButton");
        Player.Click("SaveLoadButton");
        Player.Click("NewSaveButton");
        var save = Assert.Single(GameObject.Find("GameController").GetComponent<SaveLoadController>().savedGames);
        Assert.True(File.Exists(save.savedPath));
        Assert.Contains(save.guid, File.ReadAllText(Path.Combine(Folder, "saves.xml")));
        Assert.Equal(1, ListedSaves("SaveItemButton"));
        Assert.Equal(save.dateTime, Find<SaveItem>("SaveItem(Clone)").GetComponentInChildren<Text>().text);

        // The overwrite is made over a second after the first save; afterwards the old file must
        // be gone while save.savedPath names one that exists.
        Thread.Sleep(1100);
        var oldPath = save.savedPath;
        var oldThumbnail = Find<SaveItem>("SaveItem(Clone)").GetComponentInChildren<Image>().sprite;
        Player.Click("SaveItemButton");
        Assert.NotNull(Find("OverrideDialog"));
        Player.Click("OverrideDialogConfirmButton");
        // A destroyed Unity object compares false, so this checks that the old thumbnail's texture
        // was destroyed.
        Assert.False(oldThumbnail.texture);
        Assert.False(File.Exists(oldPath));
        Assert.True(File.Exists(save.savedPath));
        Assert.Equal(1, ListedSaves("SaveItemButton"));
        Player.Click("SaveItemButton");
        Player.Click("OverrideDialogConfirmButton");
        Assert.True(File.Exists(save.savedPath));

        Player.Click("SaveItemDeleteButton");
        Player.Click("DeleteDialogCancelButton");
        Assert.Equal(1, ListedSaves("SaveItemButton"));
        Player.Click("SaveItemDeleteButton");
        Player.Click("DeleteDialogConfirmButton");
        Assert.False(File.Exists(save.savedPath));
        Assert.Equal(0, ListedSaves("SaveItemButton"));
        // With the last save deleted, the list still offers the new-save button.
        Assert.Equal(1, ListedSaves("NewSaveButton"));
    }

    [Fact]
    public void ASaveAndQuitComesBackFromTheLoadMenuAfterARestart()
    {
        var game = SmallHouse();
        var built = Parts(game);
        Player.Click("PauseButton");
        Player.Click("QuitButton");
        Player.Click("SaveAndQuitButton");
        Player.Wait(0.5f);
        Assert.Equal(0, Host.SceneIndex);

        // Starting again without NewPlayer keeps the same user folder, so the save is still on
        // disk as after a restart.
        Player.Start();
        Player.Click("LoadButton");
        var item = Find<LoadItem>("LoadItem(Clone)");
        // The thumbnail is kept at full screen width.
        Assert.Equal(Screen.width, item.GetComponentInChildren<Image>().sprite.texture.width);
        Player.Click("LoadItemButton");
        Player.Wait(0.5f);
        game = GameController.GetInstance();
        Assert.Equal(built, Parts(game));
        Assert.Equal(0.7f, Part(Doorway).stability, 0.001f);

        QuitToTheMainMenu();
        Player.Click("LoadButton");
        Player.Click("LoadItemDeleteButton");
        Player.Click("DeleteDialogConfirmButton");
        Assert.Equal(0, ListedSaves("LoadItemButton"));
        // Once the last save is deleted, only the saves.xml index may remain among the save*.xml
        // files.
        Assert.DoesNotContain(Directory.GetFiles(Folder, "save*.xml"), f => !f.EndsWith("saves.xml"));
    }
}
