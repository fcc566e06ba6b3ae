/*
 * Keeps two lists of the actors whose colliders are inside this object's 2D trigger, split by team
 * when they enter. Trigger enter adds an actor and trigger exit removes it, while Update drops
 * entries that were destroyed, died or went inactive without an exit event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// The actor's sight: a trigger collider under the actor; actors entering it are sorted into
    /// enemies and allies by team.
    /// </summary>
    public class TargetFinder : MonoBehaviour
    {
        private Actor _actor;

        public List<Actor> InSightEnemy { get; } = new List<Actor>();

        public List<Actor> InSightAllies { get; } = new List<Actor>();

        public int NumberOfEnemyInSight { get { return InSightEnemy.Count; } }

        private void Awake()
        {
            // The owner is looked up through the parents, so an Actor must sit on this object or
            // above it, since trigger entry calls IsAlly on it.
            _actor = GetComponentInParent<Actor>();
        }

        private void OnDisable()
        {
            // Emptying on disable means a re-enabled finder starts with no targets and refills
            // from new trigger entries.
            InSightEnemy.Clear();
            InSightAllies.Clear();
        }

        private void Update()
        {
            InSightEnemy.RemoveAll(a => a == null || a.Die || !a.gameObject.activeInHierarchy);
            InSightAllies.RemoveAll(a => a == null || a.Die || !a.gameObject.activeInHierarchy);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var actor = other.GetComponentInParent<Actor>();
            if (actor == null || actor == _actor || actor.Die)
            {
                return;
            }

            // The side is chosen once, at entry, from the owner's view of the other's team id; the
            // Contains check keeps an actor from being listed twice when it has several colliders.
            var list = _actor.IsAlly(actor.TeamId) ? InSightAllies : InSightEnemy;
            if (!list.Contains(actor))
            {
                list.Add(actor);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            var actor = other.GetComponentInParent<Actor>();
            if (actor != null)
            {
                // Both lists are cleared of the actor because the exit does not know which side it
                // was sorted into.
                InSightEnemy.Remove(actor);
                InSightAllies.Remove(actor);
            }
        }
    }
}
