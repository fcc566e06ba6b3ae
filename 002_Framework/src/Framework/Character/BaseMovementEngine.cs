/*
 * Moves an actor in the 2D plane either per frame or by tween. MoveTo and MoveDirection turn speed
 * and Time.deltaTime into a delta for Step. Step clamps that delta into the bound, updates
 * CurrentDirection and facing, and refuses positions that CheckingPositionAvailable rejects. Tween
 * moves set the position from a LeanTween value running from 0 to 1. Tick only repairs a stuck
 * position; per-frame movement comes from callers such as player input. Initialize sets _trans,
 * which the position-based members read.
 */
using System;
using LanrarixGames.Util;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Moves the actor in the plane at its "speed" attribute, kept inside MovementBound (while
    /// UsingMovementBound) and off obstacles (colliders in ObstacleMask, while
    /// UsingObstacleDetection). The graphic faces the way it last moved. Tweens run on LeanTween.
    /// Cells are a unit grid; an actor stuck on a blocked cell steps to a free neighbour (while
    /// UsingUnstuck).
    /// </summary>
    public class BaseMovementEngine : MonoBehaviour, IMovementEngine
    {
        [SerializeField]
        private float _speed = 1f;

        [SerializeField]
        private Bound2D _movementBound;

        [SerializeField]
        private LayerMask _obstacleMask;

        [SerializeField]
        private float _obstacleRadius = 0.2f;

        [SerializeField]
        private bool _usingMovementBound = true;

        [SerializeField]
        private bool _usingUnstuck = true;

        [SerializeField]
        private bool _usingObstacleDetection = true;

        [SerializeField]
        private bool _static;

        private Actor _actor;
        private Transform _trans;
        /// <summary>
        /// Always 1 or -1; starts facing right and changes only in SyncGraphicDirection.
        /// </summary>
        private float _directionSign = 1f;

        public float DirectionSign { get { return _directionSign; } }

        public Vector3 FacingDirection { get { return new Vector3(_directionSign, 0f, 0f); } }

        public float Speed { get { return _speed; } set { _speed = value; } }

        public bool BlockMovement { get; set; }

        public Bound2D MovementBound { get { return _movementBound; } set { _movementBound = value; } }

        public LayerMask ObstacleMask { get { return _obstacleMask; } }

        public bool UsingMovementBound { get { return _usingMovementBound; } set { _usingMovementBound = value; } }

        public bool UsingUnstuck { get { return _usingUnstuck; } set { _usingUnstuck = value; } }

        public bool UsingObstacleDetection { get { return _usingObstacleDetection; } set { _usingObstacleDetection = value; } }

        public bool IsMoving { get; set; }

        public bool Static { get { return _static; } set { _static = value; } }

        /// <summary>
        /// When this is false, every ReachBound property is false and Bound(Vector3) returns its
        /// input unchanged.
        /// </summary>
        private bool HasBound { get { return _usingMovementBound && _movementBound != null; } }

        /// <summary>
        /// Inclusive tests: an actor exactly on an edge already counts as reaching it.
        /// </summary>
        public bool ReachBoundLeft { get { return HasBound && _trans.position.x <= _movementBound.XLow; } }

        public bool ReachBoundRight { get { return HasBound && _trans.position.x >= _movementBound.XHigh; } }

        public bool ReachBoundTop { get { return HasBound && _trans.position.y >= _movementBound.YHigh; } }

        public bool ReachBoundBottom { get { return HasBound && _trans.position.y <= _movementBound.YLow; } }

        public bool ReachBound { get { return ReachBoundLeft || ReachBoundRight || ReachBoundTop || ReachBoundBottom; } }

        public Vector3 CurrentDirection { get; set; }

        public Vector3Int CurrentCell
        {
            get
            {
                Vector3 p = _trans.position;
                // Floors rather than truncates, so (2.7, -0.3) lies in cell (2, -1), whose centre
                // is (2.5, -0.5).
                return new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);
            }
        }

        public Vector3 CurrentCellCenter { get { return (Vector3)CurrentCell + new Vector3(0.5f, 0.5f, 0f); } }

        /// <summary>Takes the actor's "speed" attribute as the speed, following its changes.</summary>
        public virtual void Initialize(Actor actor)
        {
            _actor = actor;
            _trans = transform;
            // Gives CheckingObstacleAhead a direction before the first move.
            CurrentDirection = FacingDirection;
            if (actor.Attribute != null && actor.Attribute.HasAttribute("speed"))
            {
                // Removing first keeps a repeated Initialize from registering the handler twice;
                // without a speed attribute the serialized speed stays.
                actor.Attribute.RemoveListener("speed", OnSpeedChanged);
                actor.Attribute.AddListener("speed", OnSpeedChanged);
            }
        }

        private void OnSpeedChanged(float value)
        {
            _speed = value;
        }

        public void Teleport(Vector3 pos)
        {
            _trans.position = pos;
        }

        /// <summary>Faces the graphic left or right by the direction's x; a vertical direction keeps the facing.</summary>
        public void SyncGraphicDirection(Vector3 dir)
        {
            if (dir.x == 0f)
            {
                return;
            }

            _directionSign = dir.x > 0f ? 1f : -1f;
            if (_actor != null && _actor.AnimationEngine != null)
            {
                // Flips only when the actor has an animation engine; the sign is updated either
                // way.
                _actor.AnimationEngine.SetFlipX(_directionSign < 0f);
            }
        }

        public void FlipGraphicDirection()
        {
            // With sign 1 this passes (-1, 0, 0), so the sign becomes -1.
            SyncGraphicDirection(-FacingDirection);
        }

        public void LookAt(Vector3 position)
        {
            SyncGraphicDirection(position - _trans.position);
        }

        public Vector3 Bound(Vector3 position)
        {
            return HasBound ? MathUtils.Bound2D(position, _movementBound) : position;
        }

        public void Bound()
        {
            _trans.position = Bound(_trans.position);
        }

        public void Bound(Bound2D bounds)
        {
            // Unlike Bound(), this clamps even when UsingMovementBound is off.
            _trans.position = MathUtils.Bound2D(_trans.position, bounds);
        }

        /// <summary>Tweens to the position even while movement is blocked; -1 when an obstacle is there.</summary>
        public int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null, bool checkingObstacle = true, bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear)
        {
            Vector3 start = _trans.position;
            // The end is clamped into the bound before the obstacle test, and only the end point
            // is tested. Each update then sets the interpolated position directly: for example,
            // start (0,0), end (4,0) and eased t 0.25 give (1,0).
            Vector3 end = Bound(position);
            if (checkingObstacle && !CheckingPositionAvailable(end))
            {
                return -1;
            }

            if (syncGraphicDirection)
            {
                SyncGraphicDirection(end - start);
            }

            var tween = LeanTween.value(gameObject, 0f, 1f, duration).setEase(easeType)
                .setOnUpdate(t => _trans.position = start + (end - start) * t);
            if (onComplete != null)
            {
                tween.setOnComplete(onComplete);
            }

            // The id lets the caller cancel the tween; failures return -1 instead.
            return tween.id;
        }

        public int MoveTweening(Vector3 position, float duration, Action onComplete = null)
        {
            if (BlockMovement)
            {
                return -1;
            }

            return ForceMoveTweening(position, duration, onComplete);
        }

        /// <summary>
        /// Works in local space and skips the bound, the obstacle test, BlockMovement and facing;
        /// the callback receives this game object.
        /// </summary>
        public int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null)
        {
            Vector3 start = _trans.localPosition;
            var tween = LeanTween.value(gameObject, 0f, 1f, duration)
                .setOnUpdate(t => _trans.localPosition = start + (localPosition - start) * t);
            if (onComplete != null)
            {
                tween.setOnComplete(() => onComplete(gameObject));
            }

            return tween.id;
        }

        /// <summary>False when another object's collider in ObstacleMask covers the position.</summary>
        public bool CheckingPositionAvailable(Vector3 position)
        {
            if (!_usingObstacleDetection)
            {
                return true;
            }

            // Only colliders on this very object are skipped; a collider on a child or on any
            // other object counts as an obstacle.
            foreach (var c in Physics2D.OverlapCircleAll(position, _obstacleRadius, _obstacleMask))
            {
                if (c.gameObject != gameObject)
                {
                    return false;
                }
            }

            return true;
        }

        public bool CheckingObstacleAhead()
        {
            // Probes two radii ahead: at (3, 0) facing (1, 0) with radius 0.2 it tests (3.4, 0). A
            // zero direction normalizes to zero and tests the actor's own position.
            return !CheckingPositionAvailable(_trans.position + CurrentDirection.normalized * _obstacleRadius * 2f);
        }

        public bool IsOnBlockedCell()
        {
            // Tests the centre of the current cell, not the actor's exact position.
            return !CheckingPositionAvailable(CurrentCellCenter);
        }

        public bool MoveTo(Vector3 position)
        {
            return MoveTo(position, _speed);
        }

        public bool MoveDirection(Vector3 direction)
        {
            return MoveDirection(direction, _speed);
        }

        public virtual void Tick()
        {
            // Unstuck runs only from here, so the check happens only on frames where the owner
            // calls Tick.
            if (_usingUnstuck && IsStuck())
            {
                Unstuck();
            }
        }

        public void CopyState(IMovementEngine movementEngine)
        {
            // Copies settings and direction but not position, obstacle mask or radius. Facing goes
            // through SyncGraphicDirection, so this actor's graphic flips too.
            _speed = movementEngine.Speed;
            BlockMovement = movementEngine.BlockMovement;
            _movementBound = movementEngine.MovementBound;
            _usingMovementBound = movementEngine.UsingMovementBound;
            _usingUnstuck = movementEngine.UsingUnstuck;
            _usingObstacleDetection = movementEngine.UsingObstacleDetection;
            _static = movementEngine.Static;
            CurrentDirection = movementEngine.CurrentDirection;
            SyncGraphicDirection(movementEngine.FacingDirection);
        }

        /// <summary>One frame's step towards the position; false when blocked or nothing moved.</summary>
        public virtual bool MoveTo(Vector3 position, float speed)
        {
            Vector3 d = position - _trans.position;
            d.z = 0f;
            float step = speed * Time.deltaTime;
            // Clamps the step so the target is never overshot. With speed 2 and deltaTime 0.5 the
            // step is 1, so a target 0.6 away is reached exactly and a target 3 away is approached
            // by 1. The target's z is dropped.
            return Step(d.magnitude <= step ? d : d.normalized * step);
        }

        public virtual bool MoveDirection(Vector3 direction, float speed)
        {
            direction.z = 0f;
            // The direction's length is discarded and only speed sets the step. A zero direction
            // yields a zero delta, and Step returns false.
            return Step(direction.normalized * speed * Time.deltaTime);
        }

        private bool Step(Vector3 delta)
        {
            // No delta means no change to direction or facing.
            if (BlockMovement || delta.sqrMagnitude == 0f)
            {
                IsMoving = false;
                return false;
            }

            Vector3 next = Bound(_trans.position + delta);
            // Direction and facing update before the availability test, so an actor pushing into a
            // wall or a bound edge still turns towards it.
            CurrentDirection = delta.normalized;
            SyncGraphicDirection(delta);
            // Clamping can leave the position unchanged, for example when pushing outward at an
            // edge, and that counts as not moving.
            if (next == _trans.position || !CheckingPositionAvailable(next))
            {
                IsMoving = false;
                return false;
            }

            _trans.position = next;
            IsMoving = true;
            return true;
        }

        public virtual bool IsStuck()
        {
            // With obstacle detection off, no cell counts as blocked.
            return _usingObstacleDetection && IsOnBlockedCell();
        }

        /// <summary>Moves to the centre of the nearest free neighbouring cell, if there is one.</summary>
        public virtual void Unstuck()
        {
            Vector3 center = CurrentCellCenter;
            // Scans squares of radius 1, then 2, around the cell centre, column by column from the
            // bottom-left; the first free, in-bound centre wins. Both squares include the current
            // cell, and the radius-2 square covers the radius-1 cells again. If nothing within two
            // cells is free, the position stays and a later Tick tries again.
            for (int r = 1; r <= 2; r++)
            {
                for (int x = -r; x <= r; x++)
                {
                    for (int y = -r; y <= r; y++)
                    {
                        Vector3 cell = center + new Vector3(x, y, 0f);
                        // cell == Bound(cell) rejects candidates that the bound would move; with
                        // no bound every cell passes.
                        if (cell == Bound(cell) && CheckingPositionAvailable(cell))
                        {
                            _trans.position = cell;
                            return;
                        }
                    }
                }
            }
        }
    }
}
