/*
 * A ghost enemy that runs the normal enemy logic for 20 s, then flees to x = −6 or 6 and removes
 * itself, reporting −1 to EnemyKiller. While fleeing, base.Update is skipped and a single
 * speed-based DOTween move runs. On death it stops that tween, plays a sound and has a 20% chance
 * of gold, otherwise a rune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilityAI;
using DG.Tweening;

public class Ghost3 : EnemyController
{
    int directionRun;
    bool isRunAway, isRunning;
    Tween _tween;
    public override void Start()
    {
        base.Start();
        StartCoroutine(AfterStart());
        // 0 flees left, 1 flees right.
        directionRun = Random.Range(0, 2);
    }
    IEnumerator AfterStart()
    {
        yield return new WaitForSeconds(20);
        isRunAway = true;
    }
    public override void Update()
    {
        if (isRunAway == false)
        {
            base.Update();
        }
        else
        {
            // isRunning ensures only one flight tween is created.
            if (isRunning == false)
            {
                if (directionRun == 0)
                {
                    skeletonEnemy.skeleton.flipX = false;
                    // Speed-based, so 2 is units per second.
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
    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            attackPlayer(false);
        }
    }
    public override void checkDropWhenDie()
    {
        // The tween is killed first so CompleteRun cannot fire after death.
        _tween.Kill();
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("GhostDie", transform);
        int roll = Random.Range(0, 100);
        // Roll is 0 to 99, so gold drops 20% of the time.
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
    void DropRune()
    {
    }
    /// <summary>
    /// Deregisters from AllEnemies and destroys the ghost without counting it as killed.
    /// </summary>
    void CompleteRun()
    {
        GameManager.AllEnemies.Remove(this.gameObject);
        EventManager.TriggerEvent("EnemyKiller", -1, 1);
        Destroy(this.gameObject);
    }
}
