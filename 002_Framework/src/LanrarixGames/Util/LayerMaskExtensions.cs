using UnityEngine;

/// <summary>Whether a game object's layer is one of the mask's layers.</summary>
public static class ExtensionLayerMask
{
    public static bool Contains(this LayerMask mask, GameObject gameObject)
    {
        return (mask & (1 << gameObject.layer)) != 0;
    }
}
