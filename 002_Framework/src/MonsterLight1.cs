/*
 * Melee light monster whose "attack" animation event hits through attackPlayer; its death triggers
 * two MissionSystem events.
 */
using Spine;
using UnityEngine;

public class MonsterLight1 : EnemyController
{
	public override void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			this.attackPlayer(false);
		}
	}

	public override void checkEventDeathByLeader()
	{
		EventManager.TriggerEvent("MissionSystem", 0, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}
}
