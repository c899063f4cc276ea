/*
 * Shows or hides its tick mark object on request.
 */
using UnityEngine;

public class MaterialChangerItem : MonoBehaviour
{
    [SerializeField]
    private GameObject thickGo;

    public void Tick(bool ticked) {
        thickGo.SetActive(ticked);
    }
}
