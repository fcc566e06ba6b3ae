using UnityEngine;
using UnityEngine.UI;

namespace Framework.Character
{
    /// <summary>
    /// The player's control of an actor: while Active and not locked, each Tick moves the actor's
    /// movement engines along the joystick direction, at their speed times the joystick's push.
    /// </summary>
    public class BasePlayerInput : MonoBehaviour, IPlayerInput
    {
        private Actor _actor;
        private IMovementEngine[] _movementEngines;
        private ETCJoystick _joystick;

        public bool SemiAuto { get; set; }

        public bool Active { get; set; }

        public bool Lock { get; set; }

        public bool IsHoldingAttackButton { get; private set; }

        public bool IsUsingJoystick { get; set; }

        public Vector2 JoystickDirection { get; set; }

        public float JoystickDirectionScalar { get; set; } = 1f;

        public void Initialize(Actor actor, IMovementEngine[] movementEngines)
        {
            _actor = actor;
            _movementEngines = movementEngines;
        }

        public void Tick()
        {
            if (!Active || Lock || !IsUsingJoystick || JoystickDirection == Vector2.zero)
            {
                return;
            }

            foreach (var engine in _movementEngines)
            {
                if (engine != null)
                {
                    engine.MoveDirection(JoystickDirection, engine.Speed * JoystickDirectionScalar);
                }
            }
        }

        public void Toggle()
        {
            Active = !Active;
        }

        /// <summary>Takes the on-screen joystick; the buttons' clicks belong to the skills they cast.</summary>
        public void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2)
        {
            _joystick = joytick;
        }
    }
}
