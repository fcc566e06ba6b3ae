/*
 * Contract for a character's movement: Initialize takes an Actor, Tick is called repeatedly, and
 * the other members move, tween, bound or query the position against grid cells and an obstacle
 * mask. Flags switch bounding, unstuck handling and obstacle detection on or off, read-only flags
 * report which bound side was reached, and CopyState copies state from another engine.
 */
using UnityEngine;
using LanrarixGames.Util;
using System;

namespace Framework.Character
{
    public interface IMovementEngine
    {
        float DirectionSign { get; }
        Vector3 FacingDirection { get; }
        float Speed { get; set; }
        bool BlockMovement { get; set; }
        Bound2D MovementBound { get; set; }
        LayerMask ObstacleMask { get; }
        bool UsingMovementBound { get; set; }
        bool UsingUnstuck { get; set; }
        bool UsingObstacleDetection { get; set; }
        bool IsMoving { get; set; }
        bool Static { get; set; }
        bool ReachBoundLeft { get; }
        bool ReachBoundRight { get; }
        bool ReachBoundTop { get; }
        bool ReachBoundBottom { get; }
        bool ReachBound { get; }
        Vector3 CurrentDirection { get; set; }
        Vector3Int CurrentCell { get; }
        Vector3 CurrentCellCenter { get; }

        void Initialize(Actor actor);

        void Teleport(Vector3 pos);

        void SyncGraphicDirection(Vector3 dir);

        void FlipGraphicDirection();

        void LookAt(Vector3 position);

        Vector3 Bound(Vector3 position);

        void Bound();
        void Bound(Bound2D bounds);

        /// <summary>
        /// Only this tween takes an easing type; with its defaults it checks obstacles, syncs
        /// graphic direction and eases linearly, and like the other tweens it returns an int.
        /// </summary>
        int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null, bool checkingObstacle = true, bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear);

        int MoveTweening(Vector3 position, float duration, Action onComplete = null);

        /// <summary>
        /// Unlike the other two tweens, this one takes a local position and its callback receives a
        /// GameObject.
        /// </summary>
        int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null);

        bool CheckingPositionAvailable(Vector3 position);

        bool CheckingObstacleAhead();

        bool IsOnBlockedCell();

        bool MoveTo(Vector3 position);

        bool MoveDirection(Vector3 direction);

        void Tick();

        void CopyState(IMovementEngine movementEngine);

        /// <summary>
        /// Overloads of MoveTo and MoveDirection that take an explicit speed; both still return
        /// bool.
        /// </summary>
        bool MoveTo(Vector3 position, float speed);

        bool MoveDirection(Vector3 direction, float speed);

        bool IsStuck();

        void Unstuck();
    }
}
