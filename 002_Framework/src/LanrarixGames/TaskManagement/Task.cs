using UnityEngine;

namespace LanrarixGames.TaskManagement
{
    /// <summary>
    /// A step that a runner drives: UnityAwake and UnityStart once, Begin when the step starts, then
    /// Run each frame until IsCompleted. An ignored task is skipped by its runner.
    /// </summary>
    public class Task : MonoBehaviour
    {
        public bool IsCompleted { get; set; }

        public bool IsRunning { get; protected set; }

        public bool Ignore { get; set; }

        public virtual void UnityAwake()
        {
        }

        public virtual void UnityStart()
        {
        }

        public virtual void Begin()
        {
            IsCompleted = false;
            IsRunning = true;
        }

        public virtual void Run()
        {
        }
    }
}
