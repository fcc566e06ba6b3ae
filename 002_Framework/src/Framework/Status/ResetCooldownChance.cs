using UnityEngine;

namespace Framework.Status
{
    /// <summary>While on an actor, each skill it casts has this chance to come back without cooldown.</summary>
    public class ResetCooldownChance : BaseStatus
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _chance;

        public float Chance { get { return _chance; } set { _chance = value; } }
    }
}
