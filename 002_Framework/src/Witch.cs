/*
 * Controls a ranged hero built on PlayerController, covering both its automated movement and what
 * its Spine animations spawn. When automated, ShowAttackCom keeps the target between 2.4 and 4
 * units away and vertically aligned with an aim point, attacking from that band and running off
 * when closer, while Running steers toward it otherwise. ActiveSkill reacts to the "attack" event
 * by animation: a fire circle, a timed burning aura driven by chained Invoke calls, two summoned
 * units, or a bolt whose damage depends on whether it is the first attack after a skill. Update
 * advances the area-bolt timer and, on the lava map, sets dAtkSpeed from a raycast.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Witch : PlayerController
{
    public GameObject bulletWitch;
    public GameObject bulletWitchAoe;
    private float curTimeAOE;

    private float direction;
    private bool isBurn = false;
    /// <summary>
    /// Holds the single live aura effect so a recast or the end of the burn can destroy it.
    /// </summary>
    private GameObject _FireArmor;
    GameObject unit1;
    private float timeBurn;

    public override void ShowAttackCom()
    {
        // typeAtk 3 skips positioning entirely and casts skill 3 wherever the hero stands.
        if (typeAtk != 3)
        {
            if (distance < 4 && distance > 2.4f)
            {
                // The aim point is a quarter of the target's collider height below its position,
                // and being within 0.2 of it counts as aligned. With target y 1.0 and height 0.8
                // the aim is 0.8, so a hero at 0.65 is aligned.
                if (_target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f)
                {
                    if (!isRun && !isRope && !isSock && !isIce)
                    {
                        SetWitchComAttack();
                        return;
                    }
                }
            }

            // Too close: run straight off horizontally, reversing at x = ±5.5 so the hero turns
            // back toward the centre.
            if (distance < 2.4f)
            {
                if (_target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f)
                {
                    if (isComplete && !isAttacking && !isRope && !isSock && !isIce)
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
                        SetAnim("run", true,  BaseSpeed() / speed * tscaleS);
                        return;
                    }
                }
            }

            // isRun is set below 2.4 but cleared only beyond 2.6, so a running hero keeps going
            // through the 2.4–2.6 gap.
            if ((distance > 2.6f) && _target != null && !isAttacking )
            {
                isRun = false;
            }
        }
        else
        {
            isAttack = true;
            rigi.velocity = Vector2.zero;
            if (!isAttacking)
            {
                // Facing is fixed only when an attack sequence starts, not on repeated calls while
                // isAttacking holds.
                FlipHeroes();
            }
            isAttacking = true;
            UseSkill3();
        }
    }

    public override void ShowAttackNormal()
    {
        AttackEnemy();
    }

    public override void AnimationComplete(TrackEntry entry)
    {
        // Only animations other than idle and run report to CheckFinish, and CheckSkill runs after
        // every completion.
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            CheckFinish();
            if (entry.animation.name == "die")
            {
                Destroy(gameObject);
            }

        }

        CheckSkill();
    }

    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        base.ActiveSkill(entry,e);

        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "skill1")
            {
                GameObject circle;
                // The circle appears 3.6 units ahead in the facing direction and is given that
                // direction, its owner and the crit damage.
                if (isright)
                {
                    circle = Instantiate(Resources.Load("CircleFire") as GameObject, transform.position + new Vector3(3.6f, 0, 0), Quaternion.identity);
                }
                else
                {
                    circle = Instantiate(Resources.Load("CircleFire") as GameObject, transform.position - new Vector3(3.6f, 0, 0), Quaternion.identity);
                }
                circle.GetComponent<CircleFireController>().isRight = isright;
                circle.GetComponent<CircleFireController>()._object = gameObject;
                circle.GetComponent<CircleFireController>().critDamage = _dataHr.critDamage;
            }
            else if (entry.animation.name == "skill2")
            {
                // A running aura's tick chain and effect are replaced. The armour is parented so
                // it follows the hero. timeBurn is reset before the first immediate tick so each
                // cast gets the full duration.
                CancelInvoke("FireArmor");
                if (_FireArmor != null)
                {
                    Destroy(_FireArmor);
                }
                _FireArmor = Instantiate(Resources.Load("EffGP/FireArmor") as GameObject, transform.position + new Vector3(0, 0.6f, 0), Quaternion.identity);
                _FireArmor.transform.parent = transform;
                timeBurn = 0;
                FireArmor();
                // unit1 holds the Unit1 from the latest skill3; after its 20-second destroy the
                // null check skips it.
                if (unit1 != null)
                {
                    unit1.GetComponent<Unit1>().FireFire();
                }
            }
            else if (entry.animation.name == "skill3")
            {
                unit1 = Instantiate(Resources.Load("Unit/Unit1") as GameObject, transform.position, Quaternion.identity);
                // Both summons are parented to _UIGamePlay.Land, get this hero as _Witch and are
                // destroyed 20 seconds later, but only unit1 is kept in a field.
                unit1.transform.SetParent(_UIGamePlay.Land);
                unit1.GetComponent<Unit1>()._Witch = gameObject;
                Destroy(unit1, 20f);

                var unit2 = Instantiate(Resources.Load("Unit/Unit2") as GameObject, transform.position, Quaternion.identity);
                unit2.transform.SetParent(_UIGamePlay.Land);
                unit2.GetComponent<Unit2>()._Witch = gameObject;
                Destroy(unit2, 20f);
            }
            else
            {
                GameObject bolt;
                if (isright)
                {
                    // curTimeAOE grows in Update, so the first bolt fired once it reaches 4
                    // seconds becomes the area bolt and resets it. With shots every 1.5 s after a
                    // reset, the third, at 4.5 s, is the area bolt.
                    if (curTimeAOE >= 4f)
                    {
                        curTimeAOE = 0f;
                        bolt = Instantiate(bulletWitchAoe, transform.position + new Vector3(0.4f, 0.55f, 0), Quaternion.identity);

                    }
                    else
                    {
                        bolt = Instantiate(bulletWitch, transform.position + new Vector3(0.4f, 0.55f, 0), Quaternion.identity);
                    }
                    bolt.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600);
                    // Only the right-facing bolt flips its skeleton; the left one keeps its
                    // default orientation.
                    bolt.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                }
                else
                {
                    if (curTimeAOE >= 4f)
                    {
                        curTimeAOE = 0f;
                        bolt = Instantiate(bulletWitchAoe, transform.position + new Vector3(-0.4f, 0.55f, 0), Quaternion.identity);
                    }
                    else
                    {
                        bolt = Instantiate(bulletWitch, transform.position + new Vector3(-0.4f, 0.55f, 0), Quaternion.identity);
                    }
                    bolt.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600);
                }
                bolt.GetComponent<BulletController>()._object = gameObject;

                // While countAtkAfterSkill is 0 the bolt gets the talent bonus and the counter
                // moves to 1, and later bolts use attack·HsAtk/2. With attack 100 and
                // levelTalentAtkFake[13] at 2 the first bolt deals 100 + 100·30·2/100 = 160.
                if (countAtkAfterSkill == 0)
                {
                    countAtkAfterSkill++;
                    bolt.GetComponent<BulletController>().damage = _StatHr.attack + ((_StatHr.attack * 30 * GameManager.levelTalentAtkFake[13]) / 100);
                }
                else
                {
                    bolt.GetComponent<BulletController>().damage = (_StatHr.attack * HsAtk) / 2;
                }
                bolt.GetComponent<BulletController>().peneArmor = _StatHr.armorPene;
                bolt.GetComponent<BulletController>().Crittical = checkCrit(0);
                bolt.GetComponent<BulletController>().isPeneArmor = checkPene(0);
            }
        }
    }

    private void FireArmor()
    {
        // timeBurn grows before the check, so with levelTalentSupportFake[6] at 0 the limit is 9
        // and ticks land at timeBurn 0.4 through 8.8, about 22 in all. Each talent level adds 2
        // seconds, or 5 ticks.
        timeBurn += 0.4f;
        if (timeBurn < 9 + GameManager.levelTalentSupportFake[6] * 2)
        {
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                var distance = Vector2.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
                // Every tick hits each AllEnemies entry within 1.6 units that is tagged "Enemy".
                if (distance < 1.6f)
                {
                    if (GameManager.AllEnemies[i].CompareTag("Enemy"))
                    {
                        GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer(3, GetComponent<PlayerController>(), 2, false, _dataHr.critDamage, false, _StatHr.armorPene, true, (int)_dataHr.percentAtkAfter);
                    }
                }
            }
            // Each tick schedules the next, so a single CancelInvoke, in skill2 or below, stops
            // the whole chain.
            Invoke("FireArmor", 0.4f);
        }
        else
        {
            if (_FireArmor != null)
            {
                Destroy(_FireArmor);
            }
            CancelInvoke("FireArmor");
        }
    }

    public override void Update()
    {
        base.Update();
        // The timer runs every frame on any stage and is reset only when an area bolt is fired.
        curTimeAOE += Time.deltaTime;
        if (GameManager.stage == GameManager.map.mapLava)
        {
            if (isright)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
            // Cast from 0.8 above the hero in the facing direction for 4.2 units, on the BossSwamp
            // layer only. A hit whose BossSwamp has isAura sets dAtkSpeed to 0.3, and anything
            // else sets 1. On other maps dAtkSpeed is left as it is.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.8f, 0), Vector2.right * direction, 4.2f, 1 << LayerMask.NameToLayer("BossSwamp"));

            if (hit.collider != null)
            {
                if (hit.collider.gameObject.GetComponent<BossSwamp>().isAura)
                {
                    dAtkSpeed = 0.3f;
                }
                else
                {
                    dAtkSpeed = 1f;
                }
            }
            else
            {
                dAtkSpeed = 1f;
            }
        }
    }

    public override void Running()
    {
        // isRun and typeMove are set at the edges even while attacking, but the movement itself
        // waits until none of the blocking flags is set.
        if (transform.position.x > 5.5f)
        {
            isRun = true;
            typeMove = 0;
        }
        else if (transform.position.x < -5.5f)
        {
            isRun = true;
            typeMove = 1;
        }
        if (!isAttack && !isAttacking && !isRope && !isSock && !isIce)
        {
            // When not running off, chase the target, passing type 0 when it lies to the right.
            if (!isRun)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    checkUpdownPLayerCom(0);
                }
                else
                {
                    checkUpdownPLayerCom(1);
                }
            }
            else
            {
                RunTwoDirection();
            }
            SetAnim("run", true,  BaseSpeed() / speed * tscaleS);
        }
    }

    /// <summary>
    /// Type 0 means the target is to the right. spd and side carry the horizontal sign.
    /// </summary>
    private void checkUpdownPLayerCom(int type)
    {
        float spd;
        int side;
        if (type == 0)
        {
            spd = BaseSpeed();
            side = 1;
            skeletonPlayer.skeleton.flipX = false;
        }
        else
        {
            spd = -BaseSpeed();
            side = -1;
            skeletonPlayer.skeleton.flipX = true;
        }
        // Example: target y 1.0, collider height 0.8 and hero y 0.5 give an aim of 0.8. The 0.3
        // gap exceeds 0.2, so checkConditionMove gets +0.6 and the hero climbs.
        if (transform.position.y < _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)
        {
            if (Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) > 0.2f)
            {
                checkConditionMove(0.6f, spd, side);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
            }
        }
        else if (transform.position.y > _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)
        {
            if (Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) > 0.2f)
            {
                checkConditionMove(-0.6f, spd, side);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
            }
        }
        else
        {
            // Exactly level with the aim point: move straight horizontally.
            rigi.velocity = Vector2.right * spd;
        }
    }

    /// <summary>
    /// In the 2.4–4 band only y changes. The vertical part is numberY·side·spd. Because side and spd
    /// share a sign, it always follows numberY. For example, spd −3, side −1 and numberY 0.6 give
    /// +1.8. Closer than the band it backs away; farther, it approaches.
    /// </summary>
    private void checkConditionMove(float numberY, float spd, int side)
    {
        if (distance < 4f && distance > 2.4f)
        {
            // Inside the band the vertical rate uses speed rather than spd, so its sign comes only
            // from numberY.
            rigi.velocity = new Vector2(0, numberY * speed);
        }
        else if (distance <= 2.4f)
        {
            // Example: spd 3, side 1, numberY 0.6 and distance 2 give velocity (−1.8, 1.8),
            // backing off while climbing.
            rigi.velocity = new Vector2(-0.6f, numberY * side) * spd;
        }
        else
        {
            rigi.velocity = new Vector2(0.6f, numberY * side) * spd;
        }
    }

    private void RunTwoDirection()
    {
        // typeMove 0 heads left and flips the skeleton, and 1 heads right unflipped. Running sets
        // 0 beyond x 5.5 and 1 beyond −5.5.
        if (typeMove == 0)
        {
            rigi.velocity = new Vector2(-BaseSpeed(), 0);
            skeletonPlayer.skeleton.flipX = true;
        }
        else
        {
            rigi.velocity = new Vector2(BaseSpeed(), 0);
            skeletonPlayer.skeleton.flipX = false;
        }
    }

    private void SetWitchComAttack()
    {
        isAttack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            checkDirection();
        }
        isAttacking = true;
        // Heroes with isPlayerCom false always use the plain attack. typeAtk 3 never reaches here
        // because ShowAttackCom handles it first.
        if (!isPlayerCom)
        {
            AttackEnemy();
        }
        else
        {
            if(typeAtk == 0)
            {
                AttackEnemy();
            }
            else if (typeAtk == 1)
            {
                UseSkill1();
            }
            else if (typeAtk == 2)
            {
                UseSkill2();
            }
        }
    }

    private void AttackEnemy()
    {
        // Only the animation starts here. The bolt is spawned by ActiveSkill's last branch when an
        // "attack" event fires during a non-skill animation.
        SetAnim("attack1", false,BaseAtkSpeed());
    }
}
