using UnityEngine;

/// <summary>The event shop popup; its own popups go under pointParent.</summary>
public class ShopEventController : MonoBehaviour
{
    public Transform pointParent;
}
