/*
 * Runs a radial menu: each frame it turns the touch or mouse position into an angle around this
 * transform, picks the slice under it, and on release submits that slice's button. Awake must run
 * first, since it fixes the slice width, the shared pointer event and each element's assignedIndex
 * from the list as it is then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BuildingMenu : MonoBehaviour
{
    public List<BuildingMenuElement> elements = new List<BuildingMenuElement>();

    [HideInInspector]
    public float currentAngle;
    [HideInInspector]
    public int index;

    private float angleOffset;
    private PointerEventData pointer;
    private int elementCount;
    private int previousActiveIndex;
    private Animator animator;

    private void Awake()
    {
        this.animator = this.GetComponent<Animator>();
        pointer = new PointerEventData(EventSystem.current);
        elementCount = elements.Count;
        // An empty list leaves this at zero, which the zero check in Update catches.
        angleOffset = elementCount > 0 ? 360f / elementCount : 0;
        for (int i = 0; i < elementCount; i++)
        {
            elements[i].assignedIndex = i;
        }
    }

    private void Update()
    {
        Vector3 inputPos;
        if (Input.touchCount > 0)
        {
            inputPos = Input.GetTouch(0).position;
        }
        else
        {
            inputPos = Input.mousePosition;
        }

        float angle = Mathf.Atan2(inputPos.y - transform.position.y, inputPos.x - transform.position.x) * Mathf.Rad2Deg;
        // Negating makes the angle grow clockwise, and the shift centres slice 0 near the top;
        // with 4 elements (offset 90), pointing up gives -90+80+45 = 35, slice 0, and pointing
        // right gives 125, slice 1.
        currentAngle = normalizeAngle(-angle + 80 + (angleOffset / 2));
        if (angleOffset == 0)
        {
            return;
        }
        index = (int)(currentAngle / angleOffset);
        if (elements[index] == null)
        {
            return;
        }
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            Vector3 middleOfScreen = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            float dist = Vector3.Distance(middleOfScreen, inputPos);
            // A release counts only inside a ring around the screen centre, a third to half the
            // screen height out; on a 1080-pixel screen that is 360 to 540 pixels, and anything
            // else hides the menu.
            if (dist > Screen.height / 2f || dist < Screen.height / 3f)
            {
                HideMenu();
                return;
            }
            ExecuteEvents.Execute(elements[index].button.gameObject, pointer, ExecuteEvents.submitHandler);
        }
    }

    private float normalizeAngle(float angle)
    {
        // C# remainder keeps the sign, so -55 stays -55 and needs the added 360 to become 305.
        angle %= 360;
        if (angle < 0)
        {
            angle += 360;
        }
        return angle;
    }

    public void ShowMenu()
    {
        this.gameObject.SetActive(true);
        // Show and hide fire the same trigger, so the animator's current state decides which way
        // it plays.
        this.animator.SetTrigger("TriggerMenu");
    }

    public void HideMenu()
    {
        this.animator.SetTrigger("TriggerMenu");
    }

    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
