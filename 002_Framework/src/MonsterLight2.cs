/*
 * Melee light monster hitting through attackPlayer on each "attack" event; its death triggers two
 * MissionSystem events.
 */
using Spine;
using UnityEngine;

public class MonsterLight2 : EnemyController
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
		EventManager.TriggerEvent("MissionSystem", 1, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}
}
