using UnityEngine;

/// <summary>
/// Added to all objects which should get their materials destroyed together with them.
/// if attached to multiple objects, there will be incost, because some
/// materials will get deleted multiple times (albeit that shouldnt cause any errors)
/// </summary>
public class AutoDestroyMaterials : MonoBehaviour
{
    /// <summary>
    /// Not serialized, so every instance starts as true. Only copies added from Start are set to
    /// false, which keeps them from spreading further.
    /// </summary>
    [System.NonSerialized]
    public bool IsRoot = true;

    // Use this for initialization
    void Start ()
    {
        if (IsRoot)
        {
            // GetComponentsInChildren also returns this object, so a root with a Renderer gets a
            // second, non-root copy.
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                r.gameObject.AddComponent<AutoDestroyMaterials>().IsRoot = false;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.gameObject.AddComponent<AutoDestroyMaterials>().IsRoot = false;
            }
        }

    }

    void OnDestroy()
    {
        Renderer ren = GetComponent<Renderer>();
        if (ren != null && ren.materials != null)
        {
            
            // Renderer.materials gives this renderer's own instances, and those are what get
            // destroyed here.
            foreach (Material mat in ren.materials)
            {
                DestroyImmediate(mat);
            }
        }
    }
}
