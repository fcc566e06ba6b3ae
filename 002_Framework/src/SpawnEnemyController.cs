/*
 * Runs a stage's enemy waves. Start parses the stage's spawn data into a pool of monster ids with
 * remaining counts and per-wave group sizes, and after 3 seconds Spawn instantiates the current
 * wave's groups 6–8 seconds apart, drawing random ids from the pool. Each "EnemyKiller" event from
 * EventManager grants experience and counts the wave down. When GameManager.AllEnemies is empty
 * and the count reaches zero, it either advances countWave (the next wave spawns when
 * InstanceEnemy is called) or runs the win sequence. A negative stage skips all parsing;
 * InstanceBoss and SpawnGhost then run a tutorial with one boss and repeating ghosts.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using System.Linq;
using DarkTonic.MasterAudio;

public class SpawnEnemyController : MonoBehaviour 
{
    /// <summary>
    /// Total enemies per wave, the sum of that wave's group sizes, used to reset countEnemyofTurn.
    /// </summary>
    List<int> numberInWave = new List<int>();
    public int countWave;
    int countEnemyofTurn, waveTotal, crrStage;
    public int Monsterlevel;
    public UIGamePlayController _UIGamePlay;
    SpawnEnemiesStg _SpawnData;
    string[] MonsterSpawn3, IDAndQltEnemyAll, IDAndQltEnemy;
    List<int> ListIDMonster = new List<int>();
    List<int> ListNumberMonster = new List<int>();
    /// <summary>
    /// Together these hold a pool: ListIDMonster[i] is an id and ListNumberMonster[i] is how many
    /// of it remain, and Spawn removes both entries at once.
    /// </summary>
    List<string> ListPairs = new List<string>(), ListPairParts = new List<string>();
    int idPosEnemy;
    /// <summary>
    /// One asset per regular enemy id 0–25, the same ids that InstanceChild spawns at random sides.
    /// </summary>
    SkeletonDataAsset[] skeletonEnemy = new SkeletonDataAsset[26];
    /// <summary>
    /// Room for three waves, matching the three NumberSpawnWave fields read in Start.
    /// </summary>
    string[][] MonsterSpawn = new string[3][];
    int countTut;

    // Use this for initialization
    void Start () 
    {
        crrStage = (int)GameManager.stage;
        numberInWave.Clear();
        ListIDMonster.Clear();
        ListNumberMonster.Clear();
        ListPairs.Clear();
        ListPairParts.Clear();
        LoadEnemy();
        if (crrStage >= 0) {
            _SpawnData = DataController.GetStageInfoSpawnByIDStage(crrStage);
            // "3_5,7_2" splits into pairs ["3_5","7_2"] and parts [3,5,7,2]. Even indexes become
            // ids [3,7] and odd ones counts [5,2], so every pair must have exactly two parts or
            // the ids and counts shift.
            IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');
            for (int i = 0; i < IDAndQltEnemyAll.Length; i++) {
                ListPairs.Add(IDAndQltEnemyAll[i]);
            }
            for (int i = 0; i < ListPairs.Count; i++) {
                IDAndQltEnemy = ListPairs[i].Split('_');
                for (int j = 0; j < IDAndQltEnemy.Length; j++) {
                    ListPairParts.Add(IDAndQltEnemy[j]);
                }
            }
            for (int i = 0; i < ListPairParts.Count; i++) {
                if (i % 2 == 0) {
                    ListIDMonster.Add(int.Parse(ListPairParts[i]));
                } else {
                    ListNumberMonster.Add(int.Parse(ListPairParts[i]));
                }
            }
            // A wave string "2_3_1" becomes three groups of 2, 3 and 1, giving a wave total of 6.
            for (int i = 0; i < _SpawnData.NumberWave; i++) {
                waveTotal = 0;
                switch (i) {
                    case 0:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave1.Split('_');
                        break;
                    case 1:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave2.Split('_');
                        break;
                    case 2:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave3.Split('_');
                        break;
                }
                for (int j = 0; j < MonsterSpawn[i].Length; j++) {
                    waveTotal += int.Parse(MonsterSpawn[i][j]);
                }
                   numberInWave.Add(waveTotal);
            } 
        
            // The difficulty key 0, 1 or 2 selects the normal, hard or hell monster level.
            switch ((int)GameManager.key_EasyHardHelll) {
                case 0:
                    Monsterlevel = _SpawnData.Monsterlevel;
                    break;
                case 1:
                    Monsterlevel = _SpawnData.MonsterlevelHard;
                    break;
                case 2:
                    Monsterlevel = _SpawnData.MonsterlevelHell;
                    break;
            }
            countEnemyofTurn = numberInWave[0];
            Invoke("SpawnEnemyStage", 3);
        }
	}
    /// <summary>
    /// Listening only while enabled keeps a disabled spawner from counting kills.
    /// </summary>
    private void OnEnable() {
        EventManager.RegisterListener("EnemyKiller", EnemyDeath);
    }

    private void OnDisable() {
        EventManager.RemoveListener("EnemyKiller", EnemyDeath);
    }

    void SpawnEnemyStage()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        // Each group spawns its count of enemies, each drawn at random from the pool. An id is
        // removed once its count reaches 0, so later picks come only from what remains.
        for(int j = 0; j < MonsterSpawn[countWave].Length; j++)
        {
            for (int i = 0; i < int.Parse(MonsterSpawn[countWave][j]); i++)
            {
                idPosEnemy = UnityEngine.Random.Range(0, ListIDMonster.Count);
                InstanceChild(ListIDMonster[idPosEnemy], Monsterlevel);
                if (ListNumberMonster.Count > 0) {
                    ListNumberMonster[idPosEnemy]--;
                }
                if (ListNumberMonster[idPosEnemy] <= 0) {
                    ListIDMonster.RemoveAt(idPosEnemy);
                    ListNumberMonster.RemoveAt(idPosEnemy);
                }
            }
            // After the last group of the final wave, stage 5 and stage 17 add one extra enemy (id
            // 100 or 101), but only while key_stageEasy has not passed that stage.
            if (j == MonsterSpawn[countWave].Length - 1 && countWave == _SpawnData.NumberWave-1) {
                if (crrStage == 5 && (int)GameManager.key_stageEasy <= 5) {
                    InstanceChild(100, 3);
                } else if (crrStage == 17 && (int)GameManager.key_stageEasy <= 17) {
                    InstanceChild(101, 15);
                }
            }
            // No wait follows the last group, so the coroutine ends as soon as it is spawned.
            if (j < MonsterSpawn[countWave].Length-1) {
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 8f));
            }
        }        
    }
    
    void LoadEnemy() {
        for (int i = 0; i < 26; i++) {
            skeletonEnemy[i] = Resources.Load("EnemySkeleton/" + i) as SkeletonDataAsset;
            // GetSkeletonData builds each skeleton now rather than on the first spawn.
            skeletonEnemy[i].GetSkeletonData(false);
        }
    }
    /// <summary>
    /// Ids under 26 appear just off the left or right edge at a random y between -4 and 1.5. Higher
    /// ids are placed at (5.5, -1) and receive the big-boss clips.
    /// </summary>
    void InstanceChild(int id, int level)
    {
        GameObject Enemy;
        int side = UnityEngine.Random.Range(0, 2);
        if (id < 26) {
            if (side == 0) {
                Enemy = Instantiate(Resources.Load("Enemy/" + id),
                   new Vector3(UnityEngine.Random.Range(6.5f, 7.2f), UnityEngine.Random.Range(-4f, 1.5f), 0f), Quaternion.identity) as GameObject;
            }
            else {
                Enemy = Instantiate(Resources.Load("Enemy/" + id),
                  new Vector3(UnityEngine.Random.Range(-7.5f, -6.5f), UnityEngine.Random.Range(-4f, 1.5f), 0f), Quaternion.identity) as GameObject;
            }           
        }
        else {
            Enemy = Instantiate(Resources.Load("Enemy/" + id),
                  new Vector3(5.5f, -1f, 0f), Quaternion.identity) as GameObject;
            Enemy.GetComponent<EnemyController>().clipHpBig = _UIGamePlay.clipBigBoss;
            Enemy.GetComponent<EnemyController>().clipAfterBig = _UIGamePlay.clipAfterBigBoss;
        }
        if (id < 26 && !GameManager.isLose) {
            StartCoroutine(checkNewMonster(id));
        }
        Enemy.GetComponent<EnemyController>().lvEnemy = level;
        Enemy.GetComponent<EnemyController>().pointText = _UIGamePlay.pointCanvasText;
        GameManager.AllEnemies.Add(Enemy);
    }

    IEnumerator checkNewMonster(int idMonster) {
        // The id is recorded before the 2-second wait, so further spawns of the same id during the
        // wait don't show the panel again.
        if (!DataController.ListNewMonster.Contains(idMonster)) {
            DataController.ListNewMonster.Add(idMonster);
            yield return new WaitForSeconds(2);
            _UIGamePlay.ShowNewMonster(idMonster);
        }
    }
    void EnemyDeath(EventParam param) {
        if (crrStage >= 0) {
            // A data value of -1 grants no experience and doesn't count down the wave. Otherwise
            // heroes get that value plus RoundToInt(Monsterlevel*1.5), so level 5 gives 8.
            if (int.Parse(param.data.ToString()) != -1) {
                _UIGamePlay.SetExpAllHeroes(int.Parse(param.data.ToString()), Mathf.RoundToInt(Monsterlevel * 1.5f));
                countEnemyofTurn--;
            }
            // The wave can only end when data2 is nonzero, AllEnemies is empty and
            // countEnemyofTurn has reached 0.
            if (int.Parse(param.data2.ToString()) != 0) {
                if (checkListEnemyDie()) {
                    if (countWave < _SpawnData.NumberWave - 1) {
                        if (countEnemyofTurn <= 0) {
                            MoveNextWave();
                        }

                    } else {
                        if (countEnemyofTurn <= 0) {
                            _UIGamePlay.isWinLose = true;
                            _UIGamePlay.HideBtnSettingAndMission();
                            StartCoroutine(WinStage());
                        }

                    }
                }
            }

        } else {
            // On tutorial stages only the first kill event does anything, triggering the big-boss
            // tutorial once.
            if (countTut == 0) {
                _UIGamePlay.TutorialKillBigBoss();
                countTut++;
            }
        }
    }
    void LoadSceneMain() {
        SceneManager.LoadScene("Main");
    }

    IEnumerator WinStage()
    {
        // The win sequence is staged: CheckAuto, then 2 s until MakeWinHeroes, then 3 s more until
        // ShowUIWin.
        _UIGamePlay.CheckAuto();
        yield return new WaitForSeconds(2);
        _UIGamePlay.MakeWinHeroes();
        yield return new WaitForSeconds(3);
        _UIGamePlay.ShowUIWin();
    }

    /// <summary>
    /// Only advances the counters and stops the computer player; spawning the new wave is left to
    /// InstanceEnemy.
    /// </summary>
    void MoveNextWave()
    {
        _UIGamePlay.StopPlayerCom();
        countWave++;
        countEnemyofTurn = numberInWave[countWave];
    }

    public void InstanceEnemy()
    {
        SpawnEnemyStage();
    }
    public void InstanceBoss() {
        _UIGamePlay.SpawnTalkingTut();
        // Id 30 is 26 or higher, so the boss takes the fixed position and the boss clips, followed
        // by five ghosts and the repeating ghost loop.
        InstanceChild(30, 10);
        InstanceEnemyTutorial();
        InstanceEnemyTutorial();
        InstanceEnemyTutorial();
        InstanceEnemyTutorial();
        InstanceEnemyTutorial();
        SpawnGhost();
    }
    /// <summary>
    /// Reschedules itself every 3–4 s whether or not it spawns, and it spawns only while
    /// GameManager.isStop is below 1.
    /// </summary>
    void SpawnGhost() {
        if (GameManager.isStop < 1) {
            InstanceEnemyTutorial();
        }
        Invoke("SpawnGhost", UnityEngine.Random.Range(3f, 4f));
    }

    /// <summary>
    /// Tutorial ghosts appear at x -5.5 or 5.5 with type 1 and level 10, and they never trigger the
    /// new-monster panel.
    /// </summary>
    public void InstanceEnemyTutorial() {
        GameObject Enemy;
        float posX = 0;
        int posType = UnityEngine.Random.Range(0, 2);
        if (posType == 0) {
            posX = -5.5f;
        } else {
            posX = 5.5f;
        }
        Enemy = Instantiate(Resources.Load("Enemy/Ghost2"),
                   new Vector3(posX, UnityEngine.Random.Range(-4f, 1.5f), 0f), Quaternion.identity) as GameObject;
        Enemy.GetComponent<Ghost2>().type = 1;
        Enemy.GetComponent<EnemyController>().lvEnemy = 10;
        Enemy.GetComponent<EnemyController>().pointText = _UIGamePlay.pointCanvasText;
        GameManager.AllEnemies.Add(Enemy);
    }
    /// <summary>
    /// Reports true only when GameManager.AllEnemies has no entries at all.
    /// </summary>
    bool checkListEnemyDie() {
        bool isComplete = false;
        if (GameManager.AllEnemies.Count == 0) {
            isComplete = true;
        }
        return isComplete;
    }
}
