/*
 * A build-menu entry that keeps a highlighted flag and sends select or deselect events to its own
 * Button. A click makes its part type the active part in GameController, then hides the
 * BuildingMenu two levels up after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuildingMenuElement : MonoBehaviour
{
    [HideInInspector]
    public Button button;
    [HideInInspector]
    public bool active = false;
    [HideInInspector]
    public int assignedIndex;

    public BuildingPartType partToSpawn;

    void Awake()
    {
        button = GetComponent<Button>(); 
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Sending the select event puts the Button in its selected visual state, as if the pointer had
    /// chosen it.
    /// </summary>
    public void highlightThisElement(PointerEventData p)
    {
        ExecuteEvents.Execute(button.gameObject, p, ExecuteEvents.selectHandler);
        active = true;
    }

    public void unHighlightThisElement(PointerEventData p)
    {
        ExecuteEvents.Execute(button.gameObject, p, ExecuteEvents.deselectHandler);
        active = false;
    }

    public void OnClick()
    {
        Debug.Log(partToSpawn);
        GameController.GetInstance().SetActivePart(partToSpawn);
        StartCoroutine(CloseInSeconds(.2f));
    }

    IEnumerator CloseInSeconds(float seconds) {
        yield return new WaitForSeconds(seconds);
        // The BuildingMenu must sit on this element's grandparent, or GetComponent returns nothing
        // here.
        transform.parent.parent.GetComponent<BuildingMenu>().HideMenu();
    }
}
