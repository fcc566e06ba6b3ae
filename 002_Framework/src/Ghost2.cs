/*
 * A ghost whose type decides its behaviour. Type 0 acts normally for 20 s and then flees to x = −6
 * or 6 with a run animation, removing itself on arrival. Other types never flee and, on death,
 * only play the sound. Update stops calling base.Update once isDeath is set, for every type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilityAI;
using DG.Tweening;

public class Ghost2 : EnemyController
{
    public int type;
    int directionRun;
    bool isRunAway, isRunning;
    Tween _tween;
    public override void Start()
    {
        base.Start();
        // Only type 0 starts the flee timer and picks a direction, so other types keep isRunAway
        // false forever.
        if (type == 0)
        {
            StartCoroutine(AfterStart());
            directionRun = Random.Range(0, 2);
        }
    }
    IEnumerator AfterStart()
    {
        yield return new WaitForSeconds(20);
        isRunAway = true;
    }
    public override void Update()
    {
        // Skipping everything after death keeps the flight tween from starting on a dead ghost.
        if (isDeath == false)
        {
            if (isRunAway == false)
            {
                base.Update();
            }
            else
            {
                if (isRunning == false)
                {
                    // Plays the looping run animation before the flight starts.
                    SetAnimEnemy("run", true);
                    if (directionRun == 0)
                    {
                        skeletonEnemy.skeleton.flipX = false;
                        // Speed-based, so the ghost moves at 2 units per second toward x = −6.
                        _tween = transform.DOMoveX(-6, 2).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(CompleteRun);
                    }
                    else
                    {
                        skeletonEnemy.skeleton.flipX = true;
                        _tween = transform.DOMoveX(6, 2).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(CompleteRun);
                    }
                    isRunning = true;
                }
            }
        }
    }
    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            attackPlayer(false);
        }
    }
    public override void checkDropWhenDie()
    {
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("GhostDie", transform);
        // Only type 0 can have a flight tween to kill or drop loot: 20% gold, otherwise a rune
        // unless notRune is set.
        if (type == 0)
        {
            _tween.Kill();
            int roll = Random.Range(0, 100);
            if (roll < 20)
            {
                checkdropGold(1);
            }
            else
            {
                if (notRune == false)
                {
                    DropRune();
                }
            }
        }
    }
    void DropRune()
    {
    }
    void CompleteRun()
    {
        // Reports −1 to EnemyKiller, then deregisters and destroys the ghost.
        GameManager.AllEnemies.Remove(this.gameObject);
        EventManager.TriggerEvent("EnemyKiller", -1, 1);
        Destroy(this.gameObject);
    }
}
