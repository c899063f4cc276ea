/*
 * Caches a part's default material and its own colliders so callers can swap or restore the mesh
 * material and toggle all colliders together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingPartComponent : MonoBehaviour
{
    [SerializeField]
    private Material defaultMaterial;
    private List<Collider> colliders;

    private void Awake()
    {
        if (defaultMaterial == null)
        {
            // Falls back to the renderer's current material when none is serialized.
            defaultMaterial = GetComponent<MeshRenderer>().material;
        }
        // Only colliders on this object are cached, not those on children.
        colliders = GetComponents<Collider>().ToList<Collider>();
        
    }
    public void SetMaterial(Material material)
    {
        GetComponent<MeshRenderer>().material = material;
    }

    public void SetDefaultMaterial()
    {
        SetMaterial(defaultMaterial);
    }

    public void EnableCollider()
    {
        colliders.ForEach(x => x.enabled = true);
    }

    public void DisableCollider()
    {
        colliders.ForEach(x => x.enabled = false);
    }



}
