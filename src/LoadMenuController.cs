/*
 * Rebuilds the list of saved games from SaveLoadController.savedGames, creating one LoadItem per
 * entry. Each entry's stored base64 screenshot is decoded into a texture and sprite for its
 * thumbnail.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LoadMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private LoadItem LoadItem;
    private List<Sprite> thumbnails = new List<Sprite>();

    public void Start() {
        SetUI();
    }

    public void SetUI() {
        SaveLoadController con = GameObject.Find("GameController").GetComponent<SaveLoadController>();
        foreach (Transform child in content.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Sprites and textures from the previous call are destroyed before new ones are made, so
        // repeated refreshes do not keep old thumbnails in memory.
        thumbnails.ForEach(x => {
            GameObject.Destroy(x.texture);
            GameObject.Destroy(x);
        });
        thumbnails.Clear();

        con.savedGames.ForEach(x => {
            LoadItem load = GameObject.Instantiate(LoadItem, content.transform);
            byte[] newBytes = Convert.FromBase64String(x.screenBase64);
            // LoadImage replaces the 2x2 starting size with the decoded image's own size.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(newBytes);

            Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            thumbnails.Add(sprite);
            load.SetUi(sprite, x.dateTime, x.savedPath, x.guid);
        });
    }
}
