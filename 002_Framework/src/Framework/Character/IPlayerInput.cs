/*
 * Contract for player input: Initialize receives the actor and an array of movement engines,
 * SetButtons wires one ETCJoystick and five UI buttons, and joystick direction and magnitude are
 * settable properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Character
{
    public interface IPlayerInput
    {
        bool SemiAuto { get; set; }
        bool Active { get; set; }
        bool Lock { get; set; }
        bool IsHoldingAttackButton { get; }
        bool IsUsingJoystick { get; set; }
        Vector2 JoystickDirection { get; set; }
        float JoystickDirectionScalar { get; set; }

        void Initialize(Actor actor, IMovementEngine[] movementEngines);

        void Tick();

        void Toggle();

        void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2);
    }
}
