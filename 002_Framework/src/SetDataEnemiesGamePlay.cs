using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Works out an enemy's stats from the enemy table for the mode's levels, for the spawner to copy
/// into the enemy's attributes. crit, dodge, antiMagic and percentMove stay percentages.
/// </summary>
public class SetDataEnemiesGamePlay : MonoBehaviour
{
    public ObscuredFloat hp, atk, armor, crit, dodge, antiMagic, speedTrust, percentMove, timeAtk;
    private EnemiesStat _statEnemy;

    public void SetDataInfo(int idEnemy, int levelAP, int levelHP, int levelArmor)
    {
        _statEnemy = DataController.GetStatEnemiesByID(idEnemy);
        // Level 1 gives the table's base value; each level above adds the row's growth, e.g. curHP
        // 200, iHP 30 at level 40 gives 200 + 39 * 30 = 1370.
        hp = _statEnemy.curHP + _statEnemy.iHP * (levelHP - 1);
        atk = _statEnemy.curAtk + _statEnemy.iAtk * (levelAP - 1);
        armor = _statEnemy.curArmor + _statEnemy.iArmor * (levelArmor - 1);
        crit = _statEnemy.curCrit;
        dodge = _statEnemy.curDodge;
        antiMagic = _statEnemy.curAntiMagic;
        speedTrust = _statEnemy.curSpeed;
        percentMove = _statEnemy.percentMove;
        timeAtk = _statEnemy.TimeAtk;
    }
}
