/*
 * Contract for a save/load list entry: SetUi fills it, and the two click methods handle input.
 */
using UnityEngine;

public interface SaveLoadItem
{
	void SetUi(Sprite img, string text, string loadPath, string guid);
	void DeleteItemClick();
	void ItemClick();
}
