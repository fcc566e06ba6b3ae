/*
 * Changes a defender's attribute for the span of one damage calculation. When the
 * begin-calculation message arrives for this Attacker and SkillId, the configured modifier is
 * added to the defender. When the damage-result message arrives, the same modifier is removed.
 * Both properties must be set by the caller before either handler acts.
 */
using Framework.Character;
using Framework.Skill;
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Damage
{
    public class AttributeDamageEffect : BaseDamageEffect
    {
	    [SerializeField] private Attributes.ModifierData _defenderModData;

	    public Actor Attacker { get; set; }
	    public int SkillId { get; set; }

	    public Attributes.ModifierData ModData
        {
	        get { return _defenderModData; }
        }
	    
	    private void OnEnable()
        {
	        Messenger.AddListener<Actor, Actor, DamageSource, int>( "begincal", OnBeforeDamageCalculation );
	        Messenger.AddListener<Actor, Actor, float, int>( "damresult", OnAfterDamageCalculation );
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>( "begincal", OnBeforeDamageCalculation );
	        Messenger.RemoveListener<Actor, Actor, float, int>( "damresult", OnAfterDamageCalculation );
        }

        private void Awake()
	    {
		    ApplyingOrder = HitApplyingOrder.BEFORE;
	    }

	    /// <summary>
	    /// The work is done by the two message handlers, so nothing happens here.
	    /// </summary>
	    public override void Apply( Actor attacker, Actor defender )
	    {
	    }

	    private void OnBeforeDamageCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId )
	    { 
		    // Messages from other attackers or skills are ignored. The after-calculation handler
		    // uses the identical filter, so each add is matched by a remove.
		    if ( Attacker != attacker || SkillId != skillId )
		    {
			    return;
		    }
		    
		    defender.Attribute.AddModifier(_defenderModData.AttributeName, _defenderModData.Modifier);
	    }
	    
	    private void OnAfterDamageCalculation(Actor attacker, Actor defender, float damage, int skillId)
	    {
		    if ( Attacker != attacker || SkillId != skillId )
		    {
			    return;
		    }
		    
		    // Removes the same modifier instance that was added before the calculation.
		    defender.Attribute.RemoveModifier(_defenderModData.AttributeName, _defenderModData.Modifier);
	    }
    }

}
