/*
 * Rebuilds the save list from SaveLoadController's saved games, once on Start and again each time
 * a save item finishes saving or deleting.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveMenuController : MonoBehaviour
{
    [SerializeField] private GameObject content;
    [SerializeField] private SaveItem SaveItem;
    private List<Sprite> thumbnails = new List<Sprite>();

    public void Start()
    {
        SetUI();
    }

    public void SetUI()
    {
        var con = GameObject.Find("GameController").GetComponent<SaveLoadController>();

        foreach (Transform element in content.transform)
        {
            var saveItem = element.GetComponent<SaveItem>();
            if (saveItem.Default) continue;
            Destroy(element.gameObject);
        }
        // Runtime textures and sprites are Unity objects that are not freed with their references,
        // so the previous thumbnails are destroyed explicitly before the list is cleared.
        thumbnails.ForEach(x =>
        {
            Destroy(x.texture);
            Destroy(x);
        });
        thumbnails.Clear();

        con.savedGames.ForEach(x =>
        {
            var item = Instantiate(SaveItem, content.transform, false);

            var imgBytes = System.Convert.FromBase64String(x.screenBase64);
            // The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image.
            var tex = new Texture2D(2, 2);
            tex.LoadImage(imgBytes);

            var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            thumbnails.Add(sp);
            item.SetUi(sp, x.dateTime, x.savedPath, x.guid);
        });
    }
}
