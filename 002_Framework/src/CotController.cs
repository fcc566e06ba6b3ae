/*
 * A boss pillar that fires three-bullet bursts, alternating right and left, and eventually
 * explodes. Update advances curTime and calls Attack: at 3.5 s warning markers appear where the
 * bullets will land, and at 5 s the burst fires and the timer restarts. Normal pillars expire
 * after 30 s, and if hit 10 times they teleport the boss to their spot. Ultimate pillars heal the
 * boss each second and expire after 15.5 s. Expiry plays "die" six times and then "die2", throws
 * four peaches, ragdolls and fades out.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules;
using DG.Tweening;

public class CotController : MonoBehaviour
{
    /// <summary>
    /// Counted in hits, since getHit removes one point per call regardless of damage.
    /// </summary>
    float HPmax = 10;
    float curHP, curTime;
    bool isHurt, isDeath, isExploding;
    public bool isUltimate;
    bool isAtking, isPoint;
    public GameObject Boss2;
    public GameObject bullet, peach;
    public SkeletonAnimation skeletonCot;
    public Transform pointAtk;
    Vector3 posMoveBullet;
    Tween _tween;
    int countDie, countDir;
    public int damage;
    private float _size;

    void Start()
    {
        // Subscribing before "start" plays means its completion reaches CompleteAnim, which
        // switches to idle.
        skeletonCot.state.Complete += CompleteAnim;
        skeletonCot.state.SetAnimation(0, "start", false);
        curHP = HPmax;
        // Copies y into z so draw depth follows vertical position.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        // 0 fires the next burst to the right (+2 on x), 1 to the left.
        countDir = Random.Range(0, 2);
        if (isUltimate == false)
            Invoke("EndTime", 30f);
        else
        {
            BuffHpBoss();
            Invoke("EndTime", 15.5f);
        }
    }
    /// <summary>
    /// Heals the boss and reschedules itself every second. Once isExploding is set it stops
    /// rescheduling.
    /// </summary>
    void BuffHpBoss()
    {
        Boss2.GetComponent<BossTree>().BuffHp();
        if (isExploding == false)
        {
            Invoke("BuffHpBoss",1f);
        }else
        {
            CancelInvoke("BuffHpBoss");
        }
    }
    void EndTime()
    {
        isExploding = true;
        SetAnim("die", false);
    }
    /// <summary>
    /// Forces an early explosion. The guard keeps a second call from restarting the death sequence.
    /// </summary>
    public void WhenUltimate()
    {
        if (isExploding == false)
        {
            CancelInvoke("EndTime");
            isExploding = true;
            SetAnim("die", false);
        }
    }
    /// <summary>
    /// Markers appear at 3.5 s and the burst starts at 5 s. isPoint and isAtking keep each step to
    /// once per cycle.
    /// </summary>
    void Attack()
    {
        if (isDeath == false && isExploding == false)
        {
            if (curTime >= 3.5f && isPoint == false)
            {
                isPoint = true;
                InstancePointHitCot();
            }
            if (curTime >= 5 && isAtking == false)
            {
                isAtking = true;
                StartCoroutine(ShootBullet());
            }
        }
    }
    /// <summary>
    /// Bullets aim at y offsets +0.6, 0 and −0.6 at x ±2, 0.1 s apart, with mirrored scale when
    /// firing left. Afterwards it switches side and zeroes curTime so the next cycle starts.
    /// </summary>
    IEnumerator ShootBullet()
    {
        for (int i = 0; i < 3; i++)
        {
            if (countDir == 0)
            {
                posMoveBullet = this.transform.position + new Vector3(2f, 0.6f - 0.6f * i, 0);
            }
            else
            {
                posMoveBullet = this.transform.position + new Vector3(-2f, 0.6f - 0.6f * i, 0);
            }
            GameObject eff = Instantiate(Resources.Load("UIGP/effCot"), pointAtk.position, Quaternion.identity) as GameObject;
            GameObject bl = Instantiate(bullet, pointAtk.position, Quaternion.identity);
            bl.GetComponent<Peach>().damagebullet = damage;
            bl.GetComponent<Peach>().RunDoMove(posMoveBullet);
            if (countDir == 1)
            {
                eff.transform.localScale = new Vector3(-1, 1, 1);
                bl.transform.localScale = new Vector3(-1, 1, 1);
            }
            yield return new WaitForSeconds(0.1f);
        }
        if (countDir == 0)
        {
            countDir = 1;
        }
        else
        {
            countDir = 0;
        }
        isAtking = false;
        isPoint = false;
        curTime = 0;
    }
    /// <summary>
    /// Markers at the same offsets as the bullets. They pulse and are destroyed after 1.5 s.
    /// </summary>
    void InstancePointHitCot()
    {
        GameObject effCot;
        for (int i = 0; i < 3; i++)
        {
            if (countDir == 0)
            {
                effCot = Instantiate(Resources.Load("UIGP/PointHitCot"), transform.position + new Vector3(2, 0.6f - 0.6f * i, 0),
                    Quaternion.identity) as GameObject;
            }
            else
            {
                effCot = Instantiate(Resources.Load("UIGP/PointHitCot"), transform.position + new Vector3(-2, 0.6f - 0.6f * i, 0),
                    Quaternion.identity) as GameObject;
            }
            effCot.transform.DOScale(0.8f, 0.25f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            Destroy(effCot, 1.5f);
        }
    }
    /// <summary>
    /// Disables the collider, applies the ragdoll and starts fading 1.2 s later.
    /// </summary>
    void DeathExplode()
    {
        GetComponent<Collider2D>().enabled = false;
        GetComponent<ExplosionRagdoll2D>().pos = this.transform;
        GetComponent<ExplosionRagdoll2D>().Apply();
        Invoke("changeColor", 1.2f);
    }
    void Update()
    {
        curTime += Time.deltaTime;
        // When the boss dies, each pillar removes and destroys itself.
        if (Boss2.GetComponent<EnemyController>().isDeath == true)
        {
            GameManager.AllEnemies.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
        Attack();
    }
    /// <summary>
    /// Skips the call when the animation is already current, which is why CompleteAnim calls
    /// SetAnimation directly to replay "die".
    /// </summary>
    void SetAnim(string name, bool loop)
    {
        if (skeletonCot.AnimationName != name)
        {
            skeletonCot.state.SetAnimation(0, name, loop);
        }
    }
    void CompleteAnim(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "die")
        {
            isHurt = false;
            SetAnim("idle", true);
        }
        else
        {
            // countDie runs from 0 to 4, giving five replays: "die" plays six times before "die2".
            if (countDie < 5)
            {
                countDie++;
                skeletonCot.state.SetAnimation(0, "die", false);
            }
            else
            {
                SetAnim("die2", false);
                Explode();
                DeathExplode();
            }
        }
    }
    void Explode()
    {
        for (int i = 0; i < 4; i++)
        {
            // The integer Random.Range(-2, 2) gives x offsets of −2 to 1. Landing points are
            // clamped to x in [−5, 5] and y in [−4, 1.5].
            Vector3 landing = new Vector3(Mathf.Clamp(this.transform.position.x + Random.Range(-2, 2), -5, 5), Mathf.Clamp(this.transform.position.y +
                Random.Range(-0.6f, 0.6f), -4, 1.5f));
            GameObject thrown = Instantiate(peach, pointAtk.position, Quaternion.identity);
            thrown.GetComponent<Peach>().RunDoJump(landing);
            thrown.GetComponent<Peach>().damagebullet = damage;
        }
        GameManager.AllEnemies.Remove(this.gameObject);
    }
    void InstanceRuneHp()
    {
    }
    /// <summary>
    /// The damage argument is unused, and each call removes one point. Only normal pillars teleport
    /// the boss.
    /// </summary>
    public void getHit(int damage)
    {
        curHP--;
        if (curHP <= 0f)
        {
            isDeath = true;
            float roll = Random.Range(0f, 100f);
            if (roll < 30)
            {
                InstanceRuneHp();
            }
            if (isUltimate == false)
            {
                Boss2.GetComponent<BossTree>().Teleport(this.transform.position);
            }
            GameManager.AllEnemies.Remove(this.gameObject);
            EventManager.TriggerEvent("KillColumnBoss", null, null);
            DeathExplode();
        }
        if (isDeath == false && isHurt == false && isExploding == false)
        {
            isHurt = true;
            SetAnim("hit", false);
        }
    }
    /// <summary>
    /// Only stores and returns _size.
    /// </summary>
    public float clipHp
    {
        get { return _size; }
        set
        {
            _size = value;
        }
    }
    /// <summary>
    /// Removes and destroys the pillar 0.1 s after the call.
    /// </summary>
    public void DestroyOject()
    {
        StartCoroutine(DestroyAll());
    }
    IEnumerator DestroyAll()
    {
        yield return new WaitForSeconds(0.1f);
        GameManager.AllEnemies.Remove(this.gameObject);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Lowers alpha by 0.05 every 0.05 s. Starting from 1, it drops below zero after about 21
    /// steps, roughly 1 s, and then the object is destroyed.
    /// </summary>
    protected void changeColor()
    {
        skeletonCot.skeleton.a -= 0.05f;
        Invoke("changeColor", 0.05f);
        if (skeletonCot.skeleton.a < 0)
        {
            CancelInvoke("changeColor");
            Destroy(this.gameObject);
        }
    }
}
