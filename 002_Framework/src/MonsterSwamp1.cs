/*
 * Runs a melee swamp enemy whose death slows nearby heroes: after the base hit handling, a hit
 * that leaves it dead slows each hero within 1 unit. Its "attack" key applies the base melee hit,
 * and after each finished attack it picks a random point to move to unless howling.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterSwamp1 : EnemyController
{
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        // Checked after the base call, so any hit that leaves isDeath set triggers the slow.
        if (isDeath)
        {
            ExplodeSlow();
        }
    }
    void ExplodeSlow()
    {
        for (int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            float distance = Vector2.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
            // The check is strictly under 1 unit; each hero in range gets Slow(4f).
            if (distance < 1f)
            {
                GameManager.AllHeroes[i].GetComponent<PlayerController>().Slow(4f);
            }
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "attack")
        {
            attackPlayer(false);
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 10, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            if (entry.animation.name == "attack")
            {
                curTime = 0;
                if (!isHowling)
                {
                    randomPoint();
                    isMove = true;
                }
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
            }
            isattack = false;
            isAttacking = false;
            isHurt = false;
            // Velocity is zeroed after every finished non-looping clip so it does not drift.
            rigi.velocity = Vector2.zero;
        }
    }
}
