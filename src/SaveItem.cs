/*
 * Represents one slot in the save menu. SetUi fills the slot's thumbnail and label and stores its
 * path and guid. The two click handlers save into or delete that slot through the
 * SaveLoadController on the GameController object, and on completion they rebuild the list by
 * calling SetUI on the SaveMenu object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveItem : MonoBehaviour, SaveLoadItem
{
    [SerializeField] private Image image;
    [SerializeField] private Text text;

    private string loadPath;
    private string guid;

    /// <summary>
    /// Items with this flag set survive SaveMenuController.SetUI, which destroys every other item
    /// under the content object before rebuilding the list.
    /// </summary>
    public bool Default;

    public void SetUi(Sprite img, string text, string loadPath, string guid)
    {
        image.sprite = img;
        this.text.text = text;
        this.loadPath = loadPath;
        this.guid = guid;
    }

    public void ItemClick()
    {
        var con = GameObject.Find("GameController").GetComponent<SaveLoadController>();
        // A slot with a guid goes through the override dialog before saving, and the save runs
        // only if that dialog calls back; with an empty guid the save starts at once.
        if (!string.IsNullOrEmpty(guid))
        {
            con.ShowOverrideDialog(() =>
            {
                StartCoroutine(con.SaveGame(guid, () =>
                {
                    GameObject.Find("SaveMenu").GetComponent<SaveMenuController>()
                        .SetUI();
                }));
            });
        }
        else
        {
            StartCoroutine(con.SaveGame(guid, () =>
            {
                GameObject.Find("SaveMenu").GetComponent<SaveMenuController>()
                    .SetUI();
            }));
        }
    }

    public void DeleteItemClick()
    {
        var con = GameObject.Find("GameController").GetComponent<SaveLoadController>();
        // As in ItemClick, only a slot with a guid asks for confirmation; otherwise DeleteSaveGame
        // is called directly with the empty guid.
        if (!string.IsNullOrEmpty(guid))
        {
            con.ShowDeleteDialog(() =>
            {
                con.DeleteSaveGame(guid, () =>
                {
                    GameObject.Find("SaveMenu").GetComponent<SaveMenuController>()
                        .SetUI();
                });
            });
        }
        else
        {
            con.DeleteSaveGame(guid, () =>
            {
                GameObject.Find("SaveMenu").GetComponent<SaveMenuController>()
                    .SetUI();
            });
        }
    }
}
