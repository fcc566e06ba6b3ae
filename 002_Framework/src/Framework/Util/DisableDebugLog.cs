/*
 * Turns Unity's global logger on or off on Awake, from an inspector flag.
 */
using UnityEngine;

namespace Framework.Util
{
    public class DisableDebugLog : MonoBehaviour
    {
        [SerializeField]
        private bool _enable;

        void Awake()
        {
            Debug.unityLogger.logEnabled = _enable;
        }
    }
}
