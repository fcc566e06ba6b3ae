/*
 * Enemy that arrives by a scripted jump and stays inert until it stands up. Start plays the
 * looping run2 animation and sets isStart, which blocks the base Update and all player damage.
 * RunDoJump tweens it to a point and then plays up. When that animation completes, isStart is
 * cleared and its BoxCollider2D is enabled, so it becomes hittable and active.
 */
using DG.Tweening;
using UnityEngine;

public class Bag4 : EnemyController
{
    private bool isStart;
    public override void Start()
    {
        isStart = true;
        SetAnimEnemy("run2", true);
        base.Start();
    }

    public override void Update()
    {
        if (!isStart)
        {
            base.Update();
        }
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        if (!isStart)
        {
            base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "idle" || entry.animation.name != "run" || entry.animation.name != "run2")
        {
            // After an attack it picks a new random point, starts moving again and restarts
            // curTime.
            if (entry.animation.name == "attack")
            {
                randomPoint();
                isMove = true;
                curTime = 0;
            }         
            else if(entry.animation.name == "up")
            {
                isStart = false;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (entry.animation.name == "die1")
            {
                AfterDie();
            }
            isattack = false;
            isAttacking = false;
            isHurt = false;
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            attackPlayer(false);
        }
    }

    public void RunDoJump(Vector2 posJump, bool isR)
    {
        isRight = isR;
        // flipX is only set to true here; a false isR leaves the current flip unchanged.
        if (isRight)
        {
            skeletonEnemy.skeleton.flipX = true;
        }
        // Jump arc of power 3 with a single jump over 0.8 seconds at linear ease; StandUp runs
        // when the tween ends.
        transform.DOJump(posJump, 3, 1, 0.8f).SetEase(Ease.Linear).OnComplete(StandUp);
    }

    private void StandUp()
    {
        SetAnimEnemy("up", false);
    }
}
