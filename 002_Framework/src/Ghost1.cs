/*
 * A ghost enemy that runs the normal enemy logic for 20 s, then runs off one side of the screen
 * and removes itself without counting as a kill. While fleeing, base.Update is skipped and a
 * single DOTween move carries it to x = −6 or 6. CompleteRun deregisters and destroys it. On death
 * it plays a sound, stops the flight tween and has a 20% chance of gold, otherwise a rune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilityAI;
using DG.Tweening;

public class Ghost1 : EnemyController
{
    int directionRun;
    bool isRunAway, isRunning;
    Tween _tween;
    public override void Start()
    {
        base.Start();
        StartCoroutine(AfterStart());
        // 0 flees left to x = −6, 1 flees right to x = 6.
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
            // isRunning makes the flight tween start only once.
            if (isRunning == false)
            {
                if (directionRun == 0)
                {
                    skeletonEnemy.skeleton.flipX = false;
                    // SetSpeedBased turns 2 into units per second rather than a duration.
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
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("GhostDie", transform);
        // Killing the tween keeps CompleteRun from firing for a ghost that already died.
        _tween.Kill();
        int roll = Random.Range(0, 100);
        // Roll is 0 to 99, so this is a 20% gold chance.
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
    /// Reports −1 to EnemyKiller, then deregisters and destroys the ghost.
    /// </summary>
    void CompleteRun()
    {
        GameManager.AllEnemies.Remove(this.gameObject);
        EventManager.TriggerEvent("EnemyKiller", -1, 1);
        Destroy(this.gameObject);
    }
}
