using TelraNor.AI;
using UnityEngine;

namespace TelraNor.StateMachine
{
    /// <summary>
    /// A state is a component on its machine's object. The machine calls Enter when it switches
    /// to the state, Execute every frame while current, and Exit when it leaves.
    /// </summary>
    public abstract class State : MonoBehaviour
    {
        public virtual void Initialize(MachineInterface owner)
        {
        }

        public virtual void Enter()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Exit()
        {
        }
    }

    /// <summary>A state that knows its machine as T.</summary>
    public abstract class State<T> : State where T : class, MachineInterface
    {
        protected T machine;

        public override void Initialize(MachineInterface owner)
        {
            machine = owner as T;
        }
    }
}
