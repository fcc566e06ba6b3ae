/*
 * Spawns waves of pooled Spine enemies whose stat levels depend on difficulty. Awake warms the
 * pools and fades out the start panel, and Start picks stat levels from
 * GameManager.key_EasyHardHelllOtherMode. RunReadyGo starts a cycle that launches the Spawn
 * coroutine after 2.5 seconds and then every 20 seconds; StopSpawn ends that cycle. Spawn first
 * fills ListDir with the gates open for the wave. InstanceChild then places each enemy at one of
 * those gates, limits its movement area, loads its stats through SetDataEnemiesGamePlay and
 * registers it in GameManager.AllEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using CodeStage.AntiCheat.ObscuredTypes;
using Framework.Character;
using Framework.Attributes;

public class SpawnEnemiesDeadCity : MonoBehaviour
{
    public Image _startPanel;
	private int MonsterlevelAP;
	private int MonsterlevelHP;
	private int MonsterlevelArmor;
	private int MonsterlevelAPElite;
	private int MonsterlevelHPElite;
	private int MonsterlevelArmorElite;
	public DeadCityGamePlay _UIGamePlay;
    public SetDataEnemiesGamePlay _setDataEnemies;
    public GameObject[] AllPrefab;
    public GameObject Elite;
    /// <summary>
    /// Set by StopSpawn. Once true, RunReadyGo and InstanceEnemy start nothing.
    /// </summary>
    private bool isStopGame;
    private IEnumerator coroutine;
    private int idPosEnemy;
    private int countTut;
    public int countWave;
    /// <summary>
    /// Gates chosen for the current wave, as numbers 0 to 3. Spawn fills the list and InstanceChild
    /// reads it.
    /// </summary>
    private List<int> ListDir = new List<int>();
    private List<int> listNumber = new List<int>();
    /// <summary>
    /// Prefab index of each of the eight regular enemies in a wave, in spawn order.
    /// </summary>
    int[] ListIDMonster = new int[] { 0, 1, 0, 2, 0, 0, 3, 2 };
    /// <summary>
    /// Number of open gates per wave, indexed by countWave, so countWave must stay between 0 and 5.
    /// </summary>
    int[] numberGate = new int[] { 2, 3, 4, 4, 2, 3 };

    void Awake()
    {
        // Gives StopSpawn a coroutine reference even before any wave has started.
        coroutine = Spawn();

        for (int i = 0; i < AllPrefab.Length; i++)
        {
            GameObject enemy = AllPrefab[i];
            if (enemy != null)
            {
                // Skeleton data is loaded up front and six pooled copies per prefab are created
                // before play begins.
                enemy.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(enemy, 6);
            }
        }

        if (Elite != null)
        {
            Elite.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
            PoolFactory.WarmPool(Elite, 1);
        }

        _startPanel.gameObject.SetActive(true);
        LeanTween.value(1f, 0f, 1f).setOnUpdate((float value) =>
        {
            Color color = _startPanel.color;
            color.a = value;
            _startPanel.color = color;
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        // Mode values other than 0, 1 and 2 leave every level at 0.
        switch (GameManager.key_EasyHardHelllOtherMode)
        {
            case 0:
                MonsterlevelAP = 1;
                MonsterlevelHP = 1;
                MonsterlevelArmor = 1;
                MonsterlevelAPElite = 1;
                MonsterlevelHPElite = 1;
                MonsterlevelArmorElite = 1;
                break;
            case 1:
                MonsterlevelAP = 3;
                MonsterlevelHP = 40;
                MonsterlevelArmor = 5;
                MonsterlevelAPElite = 2;
                MonsterlevelHPElite = 8;
                MonsterlevelArmorElite = 2;
                break;
            case 2:
                MonsterlevelAP = 5;
                MonsterlevelHP = 100;
                MonsterlevelArmor = 13;
                MonsterlevelAPElite = 4;
                MonsterlevelHPElite = 18;
                MonsterlevelArmorElite = 4;
                break;
        }
    }

    public void RunReadyGo()
    {
        if(!isStopGame)
        {
            Invoke("SpawnEnemy", 2.5f);
        }
    }

    void SpawnEnemy()
    {
        SpawnEnemyStage();
        // Re-schedules itself, so waves repeat every 20 seconds until StopSpawn cancels the
        // invoke.
        Invoke("SpawnEnemy", 20);
    }

    public void StopSpawn()
    {
        isStopGame = true;

        if (coroutine != null)
        {
            // Halts a wave partway through its eight spawns.
            StopCoroutine(coroutine);
        }

        CancelInvoke("SpawnEnemy");
    }

    void SpawnEnemyStage()
    {
        coroutine = Spawn();
        StartCoroutine(coroutine);
    }

    public void SpawnElite()
    {
        // Id 4 selects the Elite prefab and the elite level set and skips the gate lookup, so it
        // works even before any wave has filled ListDir.
        InstanceChild(4, MonsterlevelAPElite, MonsterlevelHPElite, MonsterlevelArmorElite);
    }

    IEnumerator Spawn()
    {
        ListDir.Clear();
        listNumber.Clear();

        for(int i = 0; i < 4; i++)
        {
            listNumber.Add(i);
        }

        // Draws gates without replacement from 0 to 3. Example: countWave 0 needs 2 gates; from
        // {0,1,2,3}, index 1 takes gate 1 and leaves {0,2,3}, then index 2 takes gate 3, so
        // ListDir is {1,3}.
        for(int i = 0; i < numberGate[countWave]; i++)
        {
            int index = Random.Range(0, listNumber.Count);
            ListDir.Add(listNumber[index]);
            listNumber.RemoveAt(index);
        }

        for (int i = 0; i < ListIDMonster.Length; i++)
        {
            // Enemies appear 0.2 seconds apart, and the first also waits 0.2 seconds.
            yield return new WaitForSeconds(0.2f);
            InstanceChild(ListIDMonster[i], MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
        }
    }

    void InstanceChild(int id, int levelAP, int levelHP, int levelArmor)
    {
        GameObject enemy;

        // Regular enemies need at least one entry in ListDir, which Spawn provides for each wave.
        if (id < 4)
        {
            int gateIndex = Random.Range(0, ListDir.Count);
            int gate = ListDir[gateIndex];

            if (gate == 0) //phai tren
            {
                enemy = PoolFactory.Spawn(AllPrefab[id], new Vector3(9, 3, 0), Quaternion.identity);
            }
            else if (gate == 1) //phai duoi
            {
                enemy = PoolFactory.Spawn(AllPrefab[id], new Vector3(9, -3, 0), Quaternion.identity);
            }
            else if (gate == 2) //trai tren
            {
                enemy = PoolFactory.Spawn(AllPrefab[id], new Vector3(-9, 3, 0), Quaternion.identity);
            }
            else //trai duoi
            {
                enemy = PoolFactory.Spawn(AllPrefab[id], new Vector3(-9, -3, 0), Quaternion.identity);
            }
        }
        else
        {
            enemy = PoolFactory.Spawn(Elite, new Vector3(9, -1, 0), Quaternion.identity);
        }

        Actor actor = enemy.GetComponent<Actor>();
        actor.ChangeTeam(TeamManager.Team.monster);
        actor.MovementEngine.UsingObstacleDetection = false;
        actor.MovementEngine.UsingUnstuck = false;
        // Spawn points sit at x of plus or minus 9, outside these bounds of x from -7 to 7 and y
        // from -4 to 3.
        actor.MovementEngine.MovementBound.XHigh = 7f;
        actor.MovementEngine.MovementBound.XLow = -7f;
        actor.MovementEngine.MovementBound.YHigh = 3f;
        actor.MovementEngine.MovementBound.YLow = -4f;

        int _idmonster = id + 500;

        AttributeGroup _att = enemy.GetComponent<AttributeGroup>();
        // Ids 0 to 4 become 500 to 504. SetDataInfo fills the fields of _setDataEnemies that are
        // read just below, so it must run first; the shared object holds only the latest enemy's
        // data.
        _setDataEnemies.SetDataInfo(_idmonster, levelAP, levelHP, levelArmor);
        _att.SetBaseValue("hp", _setDataEnemies.hp);
        _att.SetBaseValue("attack", _setDataEnemies.atk);
        _att.SetBaseValue("crit", _setDataEnemies.crit / 100);
        _att.SetBaseValue("speed", _setDataEnemies.speedTrust);
        _att.SetBaseValue("armor", _setDataEnemies.armor);
        _att.SetBaseValue("evasion", _setDataEnemies.dodge / 100);
        _att.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100);
        _att.SetBaseValue("moving_chance", _setDataEnemies.percentMove / 100);
        _att.SetBaseValue("dmg receive mul", 1);
        _att.SetBaseValue("time cd", _setDataEnemies.timeAtk);
        _att.SetBaseValue("hurt chance", 0.15f);
        GameManager.AllEnemies.Add(enemy);
    }

    void NextStage()
    {
        countWave++;
        // Advances countWave, which sets how many gates the next wave opens, and launches that
        // wave one second later.
        Invoke("SpawnEnemyStage", 1);
    }

    public void InstanceEnemy()
    {
        if (!isStopGame)
        {
            SpawnEnemyStage();
        }
    }
}
