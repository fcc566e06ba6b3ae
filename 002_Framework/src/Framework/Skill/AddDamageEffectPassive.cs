/*
 * Each time the passive is cast, one shared damage effect is added to every listed damage dealer;
 * a repeated cast calls AddEffect on each dealer again.
 */
using Framework.Skill;
using Framework.Status;
using UnityEngine;
using DG.Tweening;
using LanrarixGames.Extensions;
using Framework.Damage;
namespace Framework.Skill
{
    public class AddDamageEffectPassive : PassiveSkill
    {
        [SerializeField]
        private DamageDealer[] _damageDealers;
        [SerializeField]
        private BaseDamageEffect _damageEffect;
        protected override void OnCasting()
        {
            base.OnCasting();
            foreach (var dealer in _damageDealers)
            {
                dealer.AddEffect(_damageEffect);
            }
        }
    }
}
