/*
 * A Spine-animated bag whose "attack" animation hurts nearby heroes through its event and destroys
 * the object when it completes. Start hooks the skeleton's Complete and Event callbacks. Update
 * either removes the bag when GameManager.isStop is 2 or, for type 1, chases a hero picked by
 * FindPlayer and calls Explode once close enough. RunDoJump is a second way to reach Explode,
 * through a DOTween jump. The "attack" event then branches on type: type 0 damages and stuns
 * heroes and scatters four Bag copies plus one Bag3, and type 1 spawns a black circle effect and
 * damages heroes without the stun.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Bag2 : MonoBehaviour
{
    public int type;
    private Spine.Unity.SkeletonAnimation skeletonBag;
    public GameObject Bag, Bag3;
    private GameObject _target;
    /// <summary>
    /// Set once the chase in Update triggers Explode. After that the depth update and the chase
    /// stop, so Explode is not called again every frame.
    /// </summary>
    private bool isExplode;

    void Start()
    {
        skeletonBag = GetComponent<Spine.Unity.SkeletonAnimation>();
        // The "attack" event does the damage in ActiveSkill and its completion removes the bag in
        // CompleteAnim. Without these subscriptions the attack would play and leave the bag in
        // place, doing nothing.
        skeletonBag.state.Complete += CompleteAnim;
        skeletonBag.state.Event += ActiveSkill;
    }

    void CompleteAnim(Spine.TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (GameManager.isStop == 2)
        {
            Destroy(gameObject);
        }
        if (!isExplode)
        {
            // Copies y into z so that draw depth follows vertical position.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
            if (type == 1)
            {
                if (_target == null)
                {
                    FindPlayer();
                }
                else
                {
                    // Closeness is tested on x first (under 0.5) and then on y (within 0.2). For
                    // example, a gap of 0.3 in x and 0.1 in y explodes, while 0.3 and 0.3 keeps
                    // chasing.
                    float distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
                    if (distance < 0.5f)
                    {
                        if (_target != null)
                        {
                            if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                            {
                                isExplode = true;
                                Explode();
                            }
                        }
                    }
                    FlipBag();

                    // Moves straight at the target at 1.2 units per second, scaled by frame time
                    // so speed does not depend on frame rate.
                    transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, 1.2f * Time.deltaTime);
                }
            }
        }
    }

    void FlipBag()
    {
        if (_target != null)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                // flipX is true exactly when the target lies to the right of the bag.
                skeletonBag.skeleton.flipX = true;
            }
            else
            {
                skeletonBag.skeleton.flipX = false;
            }
        }
    }

    void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (type == 0)
            {
                KillHeroes(0);

                // Each of the four copies lands at a random point with x in [-5, 5] and y in
                // [-4.2, 1]. The bool handed to RunDoJump is false when that point lies left of
                // this bag and true otherwise.
                for (int i = 0; i < 4; i++)
                {
                    Vector2 randomPos = new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f),
                                                UnityEngine.Random.Range(-4.2f, 1.0f));

                    GameObject bag = Instantiate(Bag, transform.position, Quaternion.identity) as GameObject;
                    if (randomPos.x < transform.position.x)
                    {
                        bag.GetComponent<TrapController>().RunDoJump(randomPos, false);
                    }
                    else
                    {
                        bag.GetComponent<TrapController>().RunDoJump(randomPos, true);
                    }
                }
                Instantiate(Bag3, transform.position, Quaternion.identity);
            }
            else if (type == 1)
            {
                // Type 1 shows the effect and then only damages heroes, without the Sock call that
                // type 0 adds.
                Instantiate(Resources.Load("UIGP/BlackCircleSmall"), transform.position, Quaternion.identity);
                KillHeroes(1);
            }
            else if (type == 2)
            {

            }
        }
    }

    void KillHeroes(int type)
    {
        if (GameManager.AllHeroes.Count > 0)
        {
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                float distance = Vector2.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
                if (distance < 1f)
                {
                    if (type == 0)
                    {
                        if (GameManager.AllHeroes[i] != null)
                        {
                            GameManager.AllHeroes[i].GetComponent<PlayerController>().Sock(2.0f);
                        }
                    }
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(200, gameObject);
                }
            }
        }
    }

    void FindPlayer()
    {
        // If no hero is both not isSnow and within 40 units on x, _target stays null and Update
        // calls this again next frame.
        if (GameManager.AllHeroes.Count > 0)
        {
            int found = 0;
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                if (!GameManager.AllHeroes[i].GetComponent<PlayerController>().isSnow)
                {
                    float distance = Mathf.Abs(transform.position.x - GameManager.AllHeroes[i].transform.position.x);
                    if (distance < 40.0f)
                    {
                        // Each hero passing the filter takes the pick with a chance of one in the
                        // number passed so far, so the target is drawn evenly from those heroes.
                        found++;
                        if (UnityEngine.Random.Range(0, found) == 0)
                        {
                            _target = GameManager.AllHeroes[i];
                        }
                    }
                }
            }
        }
    }

    public void RunDoJump(Vector2 posJump)
    {
        // Jumps to posJump with height 3 and one bounce over 1 second at constant speed, then
        // plays the attack animation through Explode.
        transform.DOJump(posJump, 3f, 1, 1).SetEase(Ease.Linear).OnComplete(Explode);
    }

    void Move()
    {
        SetAnimBag("run2", false);
    }

    void SetAnimBag(string name, bool loop)
    {
        // Skips SetAnimation when that animation is already current, so repeated calls do not
        // restart it.
        if (skeletonBag.AnimationName != name)
        {
            skeletonBag.state.SetAnimation(0, name, loop);
        }
    }

    void ChangeLayer()
    {
        gameObject.layer = 13;
    }

    public void Explode()
    {
        SetAnimBag("attack", false);
    }
}
