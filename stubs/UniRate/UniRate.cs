// Stand-in for the UniRate plugin (the "rate this app" prompt). There is no store or native
// prompt here, so OnUserAttemptToRate (the player's tap on "Rate") is never raised.
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
    static UniRate instance;

    public event Action OnUserAttemptToRate;

    /// <summary>The plugin's object, created on first use as the plugin does.</summary>
    public static UniRate Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UniRate>();
            if (instance == null)
            {
                instance = new GameObject("UniRateManager").AddComponent<UniRate>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
