/*
 * While enabled, subscribes to the configured Summon skills and adds every modifier in its buff
 * list to each minion they spawn. Summon raises that event before the minion's attribute setter
 * runs. BuffData exposes the list so an upgrader can rewrite the values.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

#pragma warning disable 649
namespace Framework.Skill
{
	public class EnhanceSummon : BaseSkill
	{
		[SerializeField]
		private Summon[] _summonSkill;

		[SerializeField]
		private ModifierData[] _minionBuff;

		public ModifierData[] BuffData => _minionBuff;

		public override void UnityEnable()
		{
			base.UnityEnable();
			for (int i = 0; i < _summonSkill.Length; i++)
			{
				_summonSkill[i].OnSummonMinionEvent += OnSummon;
			}
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			for (int i = 0; i < _summonSkill.Length; i++)
			{
				_summonSkill[i].OnSummonMinionEvent -= OnSummon;
			}
		}

		private void OnSummon(Actor minion)
		{
			for (int i = 0; i < _minionBuff.Length; i++)
			{
				ModifierData modifierData = _minionBuff[i];
				minion.Attribute.AddModifier(modifierData.AttributeName, modifierData.Modifier, null);
			}
		}
	}
}
