using Framework.Attributes;
using Framework.Character;
using UnityEngine;

#pragma warning disable 649
namespace Framework.Skill
{
	/// <summary>
	/// Adds every configured modifier to each minion summoned by the listed Summon skills.
	/// </summary>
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
			Summon[] summonSkill = _summonSkill;
			for (int i = 0; i < summonSkill.Length; i++)
			{
				summonSkill[i].OnSummonMinionEvent += OnSummon;
			}
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			Summon[] summonSkill = _summonSkill;
			for (int i = 0; i < summonSkill.Length; i++)
			{
				summonSkill[i].OnSummonMinionEvent -= OnSummon;
			}
		}

		private void OnSummon(Actor minion)
		{
			ModifierData[] minionBuff = _minionBuff;
			for (int i = 0; i < minionBuff.Length; i++)
			{
				ModifierData modifierData = minionBuff[i];
				// Modifiers stack: a minion that raises the summon event again gets them again.
				minion.Attribute.AddModifier(modifierData.AttributeName, modifierData.Modifier, null);
			}
		}
	}
}
