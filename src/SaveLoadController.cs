/*
 * Keeps the list of saved games in an XML file under the persistent data path, reading it at start
 * and rewriting it in full after each save or delete. A save writes the game state through
 * GameStateSerializer, captures a screenshot without the UI as base64, and adds or updates a list
 * entry. When scene 1 loads with a path in StaticGameState, the stored parts are spawned under
 * "Building" and their stability is recalculated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;
using System;
using System.Linq;

/// <summary>
/// One entry of the save list: its id, display timestamp, PNG screenshot as base64 and the path of
/// its game state file.
/// </summary>
[Serializable]
public class SaveGame
{
    public string guid;
    public string dateTime;
    public string screenBase64;
    public string savedPath;
}

public class SaveLoadController : MonoBehaviour
{
    public List<SaveGame> savedGames;

    private string xmlSaveFilePath;
    public DialogController deleteDialog;
    public DialogController overrideDialog;

    void Awake()
    {
        xmlSaveFilePath = Application.persistentDataPath + "/saves.xml";
        // A missing file, or content that does not read as a list, gives an empty list.
        savedGames = DeserializeSaveXML(xmlSaveFilePath) ?? new List<SaveGame>();
    }

    void OnLevelWasLoaded(int level) {
        // Only scene 1 loads saved parts, and only when a load path was set before the scene
        // change.
        if (level != 1) return;

        if (string.IsNullOrEmpty(StaticGameState.LoadPath)) return;
        var partList = GameStateSerializer.LoadGameState(StaticGameState.LoadPath);

        var building = GameObject.Find("Building");
        List<BuildingPart> spawned = new List<BuildingPart>();
        // The structural parts (Foundation to Roof) are placed first, then each group from lowest
        // height up, so supports exist before what rests on them.
        foreach (var part in partList.OrderBy(x => x.type < BuildingPartType.WoodenWindowBars ? 0 : 1).ThenBy(x=>x.positionY)) {
            // The prefab bank is indexed by the part type's numeric value.
            var partPrefab = GameController.GetInstance().prefabBank[(int)part.type];
            BuildingPart spawnedPart = Instantiate(partPrefab, new Vector3(part.positionX, part.positionY, part.positionZ), Quaternion.Euler(part.rotationX,part.rotationY, part.rotationZ), building.transform).GetComponent<BuildingPart>();
            spawnedPart.materialType = part.materialType;
            spawnedPart.stability = 1;
            spawnedPart.Plant(false);
            spawned.Add(spawnedPart);
        }
        // Stability is recalculated in a second pass, so no part is calculated while others are
        // still unspawned.
        foreach (var part in spawned)
        {
            part.CalculateStability(null);
        }
    }

    public IEnumerator SaveGame(string guid, Action onSaveComplete) {
        string savedPath = GameStateSerializer.SaveGameState();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        // The canvas is hidden and the frame is allowed to finish rendering, so the screenshot
        // shows the scene without the UI.
        canvas.enabled = false;
        yield return new WaitForEndOfFrame();
        try
        {
            // If reading the pixels throws, the texture is still encoded as it stands and the
            // canvas is re-enabled.
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        }
        catch { }
        canvas.enabled = true;
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);
        string base64Screen = Convert.ToBase64String(bytes);

        // Overwriting deletes the previous state file only after the entry points at the new one,
        // and keeps it when the new one took its path, as a save in the same second does.
        if (savedGames.Any(x => x.guid == guid) && !string.IsNullOrEmpty(guid))
        {
            var changeGame = savedGames.FirstOrDefault(x => x.guid == guid);
            var deleteFilepath = changeGame.savedPath;
            changeGame.dateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            changeGame.savedPath = savedPath;
            changeGame.screenBase64 = base64Screen;
            if (deleteFilepath != savedPath) File.Delete(deleteFilepath);
        }
        else {
            // This branch runs whenever the guid is null, empty or matches no entry, and the new
            // entry always gets a fresh id.
            SaveGame newGame = new SaveGame()
            {
                guid = Guid.NewGuid().ToString(),
                dateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                savedPath = savedPath,
                screenBase64 = base64Screen
            };
            savedGames.Add(newGame);
        }
        // The whole list is serialized with DataContractSerializer and replaces the XML file each
        // time.
        XDocument doc = new XDocument();
        using (var writer = doc.CreateWriter())
        {
            var serializer = new DataContractSerializer(savedGames.GetType());
            serializer.WriteObject(writer, savedGames);
        }
        doc.Save(xmlSaveFilePath);

        if (onSaveComplete != null) {
            onSaveComplete();
        }
    }

    public void DeleteSaveGame(string guid, Action onDeleteComplete) {
        var deletedGame = savedGames.FirstOrDefault(x => x.guid == guid);

        // An unknown guid returns without deleting anything or calling the callback.
        if (deletedGame == null) return;
        // The state file is deleted first, then the entry is removed and the list file rewritten.
        File.Delete(deletedGame.savedPath);
        savedGames.Remove(deletedGame);

        XDocument doc = new XDocument();
        using (var writer = doc.CreateWriter())
        {
            var serializer = new DataContractSerializer(savedGames.GetType());
            serializer.WriteObject(writer, savedGames);
        }
        doc.Save(xmlSaveFilePath);

        if (onDeleteComplete != null)
        {
            onDeleteComplete();
        }
    }

    List<SaveGame> DeserializeSaveXML(string path)
    {
        if (!File.Exists(path)) return null;
        XDocument doc = XDocument.Load(path);
        using (var reader = doc.CreateReader())
        {
            var serializer = new DataContractSerializer(typeof(List<SaveGame>));
            return serializer.ReadObject(reader) as List<SaveGame>;
        }
    }

    public void ShowDeleteDialog(Action action) {
        deleteDialog.ShowDialog(action);
    }

    public void ShowOverrideDialog(Action action)
    {
        overrideDialog.ShowDialog(action);
    }
}

/// <summary>
/// Carries the path to load across the scene change, because static fields outlive scene loads; an
/// empty value means start fresh.
/// </summary>
public static class StaticGameState
{
    public static string LoadPath = string.Empty;
}
