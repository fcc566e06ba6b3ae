using UnityEngine;

/// <summary>A stage background: the land the fighters stand on and the two parallax layers behind it.</summary>
public class BackgroundGP : MonoBehaviour
{
    public Transform _Land, _Middle, _After;
}
