/*
 * Extends the risky-dice chain step with a chance to spawn a damage surface. After the base chain
 * runs, a roll against _spawnChance may spawn one surface at this status's position. The total is
 * capped by _maxSpawnCard, and the count is a static CardCount shared by every instance; nothing
 * in this class decreases it.
 */
using LanrarixGames.Util;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class AwakeRiskyDiceStatus : RiskyDiceStatus
    {
        [SerializeField]
        private GameObject _surfacePrefab;

        [SerializeField]
        [Range(0f, 1f)]
        private float _spawnChance;

        [SerializeField]
        [Range(0f, 1f)]
        private float _damagePercentage;

        [Range(1, 10)]
        [SerializeField]
        private int _maxSpawnCard;

        public static int CardCount = 0;

        protected override void Chain()
        {
            base.Chain();

            // The cap is checked against the shared static count, so cards from all instances
            // count toward it.
            if (CardCount >= _maxSpawnCard) return;
            
            if (MathUtils.RandomBoolean(_spawnChance))
            {
                CardCount++;
                var actor = SourceGameObject.GetComponent<Actor>();
                // The mask and damage are written onto the components of the prefab object itself
                // before it is spawned, not onto the spawned instance.
                var surfaceState = _surfacePrefab.GetComponent<StatusSurfaceIdleState>();
                surfaceState.UsingCustomMask = true;
                surfaceState.CustomMask = actor.EnemyLayerMask;
                
                DamageOvertime dot = surfaceState.StatusPrefab.GetComponent<DamageOvertime>();
                // Damage is the source actor's attack times the fraction: attack 200 with 0.25
                // gives 50 per tick of the damage-over-time status.
                dot.Damage = actor.Attribute.GetAttributeValue("attack") * _damagePercentage;
                
                PoolFactory.Spawn(_surfacePrefab, CachedTransform.position, Quaternion.identity);
            }
        }
    }
}
