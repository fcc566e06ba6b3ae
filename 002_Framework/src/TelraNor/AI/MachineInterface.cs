using UnityEngine;

namespace TelraNor.AI
{
    /// <summary>Anything that runs states and that an AI decision can question.</summary>
    public interface MachineInterface
    {
    }

    /// <summary>One question an AI asks of its machine.</summary>
    public abstract class BrainDecision : ScriptableObject
    {
        public abstract bool Decide(MachineInterface machine);
    }
}
