/*
 * AI decision asset that answers true while the DrTampActor running it reports itself vulnerable.
 */
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;
using UnityEngine;

namespace Framework.AI
{
    [CreateAssetMenu(fileName = "AI_DrTamp@Vulnerable", menuName = "Actor/World Boss/DrTamp@Vulnerable")]
    public class IsDrTampVulnerable : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            // The machine must be a DrTampActor, because the cast result is read without a null
            // check.
            var drTampActor = machine as DrTampActor;

            return drTampActor.Vulnerable;
        }
    }
}
