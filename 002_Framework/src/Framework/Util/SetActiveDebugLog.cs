/*
 * On Awake, sets the screen sleep timeout so the device display never sleeps.
 */
using UnityEngine;

namespace Framework.Util
{
    public class SetActiveDebugLog : MonoBehaviour
    {
        [Header("Editor only")]
        [SerializeField] private bool _active = true;

        private void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
