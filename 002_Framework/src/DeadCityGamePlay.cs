using UnityEngine;
using LanrarixGames.EventSystem;

/// <summary>
/// The Dead City scene's HUD: starts the spawner, runs the 120 s clock, sends the next wave when
/// the last one is cleared, and shows the result board (SystemClearDeadCity) when the city is
/// cleared or the clock runs out.
/// </summary>
public class DeadCityGamePlay : MonoBehaviour
{
    public SpawnEnemiesDeadCity _spawnEnemies;
    private float timeGame = 120;
    private bool isEnd;

    void OnEnable()
    {
        Messenger.AddListener<int>("endieanim", OnEnemyDie);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int>("endieanim", OnEnemyDie);
    }

    void Start()
    {
        // AllEnemies is static and would otherwise keep objects from the previous battle.
        GameManager.AllEnemies.Clear();
        _spawnEnemies.RunReadyGo();
    }

    void Update()
    {
        if (!isEnd)
        {
            timeGame -= Time.deltaTime;
            if (timeGame <= 0)
            {
                timeGame = 0;
                EndGame(false);
            }
        }
    }

    /// <summary>
    /// A monster leaves AllEnemies once its death animation is over (it is despawned then); the
    /// last one of the field clears the wave.
    /// </summary>
    void OnEnemyDie(int id)
    {
        if (GameManager.AllEnemies.RemoveAll(e => e.GetInstanceID() == id) > 0 && GameManager.AllEnemies.Count == 0 && !isEnd)
        {
            NextWave();
        }
    }

    void NextWave()
    {
        // The spawner has six waves (countWave 0-5); the elite comes with the last one.
        if (_spawnEnemies.countWave == 5)
        {
            EndGame(true);
            return;
        }
        _spawnEnemies.countWave++;
        _spawnEnemies.InstanceEnemy();
        if (_spawnEnemies.countWave == 5)
        {
            _spawnEnemies.SpawnElite();
        }
    }

    void EndGame(bool win)
    {
        isEnd = true;
        _spawnEnemies.StopSpawn();
        GameObject board = Instantiate(Resources.Load("UIGP/systemClearDeadCity")) as GameObject;
        SystemClearDeadCity clear = board.GetComponent<SystemClearDeadCity>();
        clear.isWin = win;
        // The board shows 120 - _time, the whole seconds the run took.
        clear._time = Mathf.CeilToInt(timeGame);
        board.transform.SetParent(transform, false);
    }
}
