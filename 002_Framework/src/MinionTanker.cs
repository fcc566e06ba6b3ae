/*
 * An enemy that plays a "start" animation on spawn. Until that ends it ignores Update, hits and
 * Rope, and its BoxCollider2D is only turned on when it ends. After that it acts as a plain
 * EnemyController, attacking through attackPlayer at the "attack" event and picking a new random
 * point after each attack.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class MinionTanker : EnemyController
{
    private bool isStart = false;

    public override void Start()
    {
        // Set before base.Start, so everything gated on isStart already skips from the first
        // frame.
        isStart = true;
        SetAnimEnemy("start",false);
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
        if (entry.animation.name != "idle" || entry.animation.name != "run")
        {
            if (entry.animation.name == "attack")
            {               
                // After each attack it moves to a new random point, and resetting curTime restarts
                // the base attack timing.
                randomPoint();
                isMove = true;
                curTime = 0;
            }
            else if (entry.animation.name == "start")
            {
                isStart = false;
                // The collider is turned on only here, so nothing can collide with it during the
                // intro.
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

    public override void Rope(float _time)
    {
        if (!isStart)
        {
            base.Rope(_time);
        }
    }
}
