using System;
using UnityEngine;

/// <summary>
/// The hero picker a mode lobby opens. For the gold dungeon and Dead City a hero button puts the
/// hero into the first free battle slot (up to maxHeroBattle) or takes it out again; for the world
/// boss it picks or drops the one guardian hero (idHrOtherMode). The lobby then redraws its team.
/// </summary>
public class SystemHeroController : MonoBehaviour
{
    public GoldDungeon _goldDungeon;
    public DeadCityController _deadCity;
    public WorldBossController _worldBoss;
    public Transform pointParent;

    public void OnclickPickHero(int idHero)
    {
        if (_worldBoss != null)
        {
            GameManager.idHrOtherMode = GameManager.idHrOtherMode == idHero ? -1 : idHero;
            _worldBoss.SetAgainPower();
            _worldBoss.SetSkeletonAgain();
            return;
        }

        int slot = Array.IndexOf(GameManager.heroesBattle, idHero);
        if (slot != -1)
        {
            GameManager.heroesBattle[slot] = -1;
        }
        else
        {
            slot = Array.IndexOf(GameManager.heroesBattle, -1);
            // A full team takes no one more.
            if (slot == -1 || slot >= GameManager.maxHeroBattle)
                return;
            GameManager.heroesBattle[slot] = idHero;
        }

        if (_goldDungeon != null)
        {
            _goldDungeon.SetAgainPower();
            _goldDungeon.SetSkeletonAgain();
        }
        else
        {
            _deadCity.SetAgainPower();
            _deadCity.SetSkeletonAgain();
        }
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
