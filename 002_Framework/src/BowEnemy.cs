/*
 * A ranged enemy that picks one of three behaviours from its distance to the target and whether it
 * is on the same row (within 0.2 on y). Between 2 and 4 away it shoots, closer than 2 it first
 * runs sideways, and otherwise Running walks it toward the target while lining up its y. Update
 * counts down three skill timers. Each completed animation clears the attack flags, and CheckSkill
 * then picks typeAtk, which SetBowAttack reads on the next Attack call. Arrows are spawned only
 * when a Spine "attack" event fires, through ShowArrowAttack, which sets up the bullet's
 * BulletController.
 */
using UnityEngine;

public class BowEnemy : EnemyController
{
    /// <summary>
    /// Prefab for plain shots (attack3 and any non-skill animation that fires "attack");
    /// arrowSkill1 to arrowSkill3 are used by skills 1 to 3.
    /// </summary>
    public GameObject arrow;
    public GameObject arrowSkill1;
    public GameObject arrowSkill2;
    public GameObject arrowSkill3;
    /// <summary>
    /// 0 means a plain attack and 1 to 3 pick a skill; only CheckSkill writes it, so it starts at 0
    /// until the first animation completes.
    /// </summary>
    private int typeAtk;
    private int countAtkA;
    /// <summary>
    /// 0 runs left and 1 runs right; it keeps its last value while x stays within ±5.5, starting at
    /// 0.
    /// </summary>
    int typeMove;
    /// <summary>
    /// For each skill, isSkillN blocks a second start while its animation plays, and coolingSkillN
    /// false means the cooldown has run out and the skill is ready.
    /// </summary>
    bool isSkill1;
    /// <summary>
    /// Starts false, so the first CheckSkill picks skill 1 even while countTimeSk1 is still
    /// counting down from 5.
    /// </summary>
    bool coolingSkill1;
    bool isSkill2 = true;
    bool isSkill3 = true;
    bool coolingSkill2 = true;
    bool coolingSkill3 = true;
    /// <summary>
    /// Seconds left before each cooling flag clears; Update lowers them and Skill1 to Skill3 reset
    /// them to 25, 15 and 35.
    /// </summary>
    float countTimeSk1 = 5;
    float countTimeSk2 = 10;
    float countTimeSk3 = 15;
    public override void Attack()
    {     
        // The firing band is a distance between 2 and 4 on the same row; SetBowAttack runs every
        // frame here, and the isSkill flags and AnimationComplete keep it from restarting a
        // running animation.
        if (distance < 4 && distance > 2 && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && !isHurt && _target != null && !isRun && !isSock)
        {
            SetBowAttack();
        }
        else if (distance < 2 && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && _target != null && !isAttacking && !isHurt && !isSock)
        {
            // curTime is set to 0 when attack1 or attack3 completes, so a target that comes close
            // is first run from, then shot once curTime reaches 1. Near the side edges, beyond
            // ±5.5, the run direction flips toward the middle.
            if (curTime < 1)
            {
                isRun = true;
                if (transform.position.x > 5.5f)
                {
                    typeMove = 0;
                }
                if (transform.position.x < -5.5f)
                {
                    typeMove = 1;
                }
                RunTwoDirection();
                SetAnimEnemy("run", true);
            }
            else
            {
                isRun = false;                
                SetBowAttack();
            }
        }
        else if (distance > 2.2f && _target != null && !isHurt && !isAttacking || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
        {
            isRun = false;           
        }
    }

    private void RunTwoDirection()
    {
        // Speed is set as an absolute x velocity with no y part, and the skeleton is flipped to
        // face the way it runs.
        if(typeMove == 0)
        {
            rigi.velocity = new Vector2(-speed, 0);
            skeletonEnemy.skeleton.flipX = false;
        }
        else
        {
            rigi.velocity = new Vector2(speed, 0);
            skeletonEnemy.skeleton.flipX = true;
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            if (entry.animation.name == "attack1" || entry.animation.name == "attack3")
            {
                // Range with ints excludes the maximum, so countAtkA is 0 to 9; AttackEnemy plays
                // attack1 for 0 to 5 and attack3 for 6 to 9, giving about 60 % and 40 %.
                countAtkA = UnityEngine.Random.Range(0, 10);
                curTime = 0;
            }

            if (entry.animation.name == "die")
            {
                AfterDie();
            }
        }
        // Any completed animation, looping idle and run included, clears these flags and re-picks
        // typeAtk.
        isattack = false;
        isAttacking = false;
        isHurt = false;
        isSkill1 = false;
        isSkill2 = false;
        isSkill3 = false;
        CheckSkill();
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        base.ActiveSkill(entry, e);
        // Arrows leave at the animation's "attack" event rather than when it starts; each
        // animation has its own prefab, spawn offset and force.
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "attack3")
            {
                ShowArrowAttack(arrow, new Vector3(0.3f, 0.55f, 0), 500, 0);
            }
            else if (entry.animation.name == "skill1")
            {
                ShowArrowAttack(arrowSkill1, new Vector3(0.2f, 0.5f, 0), 400, 1);
            }
            else if (entry.animation.name == "skill2")
            {
                ShowArrowAttack(arrowSkill2, new Vector3(0.3f, 0.6f, 0), 500, 2);
            }
            else if (entry.animation.name == "skill3")
            {
                ShowArrowAttack(arrowSkill3, new Vector3(0f, 0.4f, 0), 800, 3);
            }
            else
            {
                ShowArrowAttack(arrow, new Vector3(0.3f, 0.6f, 0), 500, 0);
            }
        }
    }

    private void ShowArrowAttack(GameObject prefab, Vector3 pos, float _force, int isSk)
    {
        GameObject b;
        // Facing right, the skill 1 and 3 arrows are mirrored; facing left, all the others are. So
        // those two prefabs face the other way from the rest.
        if (isRight)
        {
            b = Instantiate(prefab, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            b.GetComponent<Rigidbody2D>().AddForce((Vector2.right) * _force);
            if (isSk == 1 || isSk == 3)
            {
                b.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {

            // The x offset is mirrored for the left side; for example skill2 facing left spawns at
            // (-0.3, 0.6) and is pushed with a force of -500 on x.
            b = Instantiate(prefab, transform.position + new Vector3(-pos.x, pos.y, 0), Quaternion.identity);
            b.GetComponent<Rigidbody2D>().AddForce((-Vector2.right) * _force);
            if (isSk != 1 && isSk != 3)
            {
                b.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        // The bullet takes the current damage, its owner, its direction and a crit roll from
        // checkCrit.
        b.GetComponent<BulletController>().damage = damageEnemy;
        b.GetComponent<BulletController>()._object = gameObject;
        b.GetComponent<BulletController>().isRight = isRight;
        b.GetComponent<BulletController>().Crittical = checkCrit();
    }

    public override void Running()
    {
        // Walking only happens when no attack, hurt, run-away, sock or rope state is active; type
        // 0 means the target is to the right.
        if (isattack == false && !isAttacking && !isHurt && !isRun && !isSock && !isRope)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                checkUpdownBowEnemy(0);
            }
            else
            {
                checkUpdownBowEnemy(1);
            }
            SetAnimEnemy("run", true);
        }
    }

    void checkUpdownBowEnemy(int type)
    {
        // spd and ad carry the same sign as the direction toward the target, so later products of
        // the two come out positive.
        float spd; int ad;
        if (type == 0)
        {
            spd = speed;
            ad = 1;
        }
        else
        {
            spd = -speed;
            ad = -1;
        }
        if (transform.position.y < _target.transform.position.y)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                checkConditionMove(0.6f, spd, ad, type);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
                FlipType(type);
            }
        }
        else if (transform.position.y > _target.transform.position.y)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                checkConditionMove(-0.6f, spd, ad, type);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
                FlipType(type);
            }
        }
        else
        {
            rigi.velocity = Vector2.right * spd;
            FlipType(type);
        }
    }

    private void checkConditionMove(float numberY, float spd, int ad, int _type)
    {
        // In the firing band, or near an edge (|x| > 5) while close, the enemy only slides
        // vertically at 0.6 × speed to line up its shot.
        if (distance < 4 && distance > 2)
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance < 2 && (transform.position.x > 5 || transform.position.x < -5))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance <= 2)
        {
            // The y part is numberY × ad × spd, which always equals numberY × speed because the
            // signs cancel. The x part backs away from the target; with speed 2, target to the
            // right and above, that gives (-1.2, 1.2).
            rigi.velocity = (new Vector2(-0.6f, numberY * ad)) * spd;
            FlipType2(_type);
        }
        else
        {
            // Far away (4 or more), x moves toward the target at 0.6 × speed; with the target to
            // the left and above and speed 2, this gives (-1.2, 1.2).
            rigi.velocity = (new Vector2(0.6f, numberY * ad)) * spd;
            FlipType(_type);
        }

    }

    public override void Update()
    {
        base.Update();
        // Timers keep falling below 0 once expired; only the SkillN methods raise them again.
        countTimeSk1 -= Time.deltaTime;
        countTimeSk2 -= Time.deltaTime;
        countTimeSk3 -= Time.deltaTime;
        if (countTimeSk1 < 0)
        {
            coolingSkill1 = false;
        }
        if (countTimeSk2 < 0)
        {
            coolingSkill2 = false;
        }
        if (countTimeSk3 < 0)
        {
            coolingSkill3 = false;
        }
    }

    private void CheckSkill()
    {
        // Priority is skill 1, then 2, then 3, then the plain attack, so a ready skill 1 always
        // wins.
        if (!coolingSkill1)
        {
            typeAtk = 1;
        }
        else if (!coolingSkill2)
        {
            typeAtk = 2;
        }
        else if (!coolingSkill3)
        {
            typeAtk = 3;
        }
        else
        {
            typeAtk = 0;
        }
    }

    private void SetBowAttack()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        // FlipEnemy runs only on the first call of an attack, so the facing is held while the
        // animation plays.
        if (!isAttacking)
        {
            FlipEnemy();
        }
        isAttacking = true;
        if (typeAtk == 0)
        {
            AttackEnemy();
        }
        else if (typeAtk == 1)
        {
            Skill1();
        }
        else if (typeAtk == 2)
        {
            Skill2();
        }
        else if (typeAtk == 3)
        {
            Skill3();
        }
    }

    private void Skill1()
    {
        // The cooldown starts when the skill starts, not when it ends.
        if (!isSkill1)
        {
            isSkill1 = true;
            coolingSkill1 = true;
            countTimeSk1 = 25;
            SetAnimEnemy("skill1", false);
        }
    }

    private void Skill2()
    {
        if (!isSkill2)
        {
            isSkill2 = true;
            coolingSkill2 = true;
            countTimeSk2 = 15;
            SetAnimEnemy("skill2", false);
        }
    }

    private void Skill3()
    {
        if (!isSkill3)
        {
            isSkill3 = true;
            coolingSkill3 = true;
            countTimeSk3 = 35;
            SetAnimEnemy("skill3", false);
        }
    }

    private void AttackEnemy()
    {
        // Below 0.6 s of curTime it idles in place, which spaces out consecutive plain shots.
        if (curTime >= 0.6f)
        {
            if (countAtkA < 6)
            {
                SetAnimEnemy("attack1", false);
            }
            else
            {
                SetAnimEnemy("attack3", false);
            }
        }
        else if (curTime < 0.6f)
        {
            SetAnimEnemy("idle", true);
        }
    }
}
