/*
 * On click, makes its part type GameController's active part and hides the menu found under the
 * name "ItemsMenu".
 */
using UnityEngine;

public class ItemsMenuElement : MonoBehaviour
{
    [SerializeField]
    private BuildingPartType partToSpawn;

    public void OnClick()
    {
        Debug.Log(partToSpawn);
        GameController.GetInstance().SetActivePart(partToSpawn);
        GameObject itemsMenu = GameObject.Find("ItemsMenu");
        itemsMenu.GetComponent<ItemsMenu>().HideMenu();
    }
}
