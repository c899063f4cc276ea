/*
 * One row of the load list. SetUi fills its thumbnail and label and stores the save path and guid,
 * and a click loads that path through the MainMenuController on "Canvas". Delete goes through
 * SaveLoadController and refreshes the LoadMenu list once deletion completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadItem : MonoBehaviour, SaveLoadItem
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private Text text;

    private string loadPath;
    private string guid;

    public void SetUi(Sprite img, string text, string loadPath, string guid) {
        image.sprite = img;
        this.text.text = text;
        this.loadPath = loadPath;
        this.guid = guid;
    }

    public void ItemClick()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.GetComponent<MainMenuController>().LoadFile(loadPath);
    }

    public void DeleteItemClick() {
        SaveLoadController con = GameObject.Find("GameController").GetComponent<SaveLoadController>();
        // A save with a guid is deleted only after the delete dialog confirms, while one without a
        // guid goes straight to the delete call.
        if (!string.IsNullOrEmpty(guid))
        {
            con.ShowDeleteDialog(() => {
                con.DeleteSaveGame(guid, () => {
                    GameObject.Find("LoadMenu").GetComponent<LoadMenuController>().SetUI();
                });
            });
        }
        else {
            con.DeleteSaveGame(guid, () => {
                GameObject.Find("LoadMenu").GetComponent<LoadMenuController>().SetUI();
            });
        }
        
    }
}
