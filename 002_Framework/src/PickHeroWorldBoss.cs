using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guardian panel of the world-boss lobby: the one hero (idHrOtherMode) that fights the boss,
/// its box, its figure and its power; a lock covers the guardian box of every boss but the one
/// the lobby opened on.
/// </summary>
public class PickHeroWorldBoss : MonoBehaviour
{
    public Image boxHero;
    public Sprite[] spriteHero;
    public Sprite spriteEmpty;
    public GameObject[] lockHero;
    public GameObject[] skeletonHero;
    public Text textPower;
    public SetDataHeroesGamePlay _setDataHeroes;

    void Start()
    {
        SetPowerTeam();
        SetBoxHeroAgain();
        CheckSkeleton();
    }

    public void SetLockHero(int idBoss)
    {
        for (int i = 0; i < lockHero.Length; i++)
        {
            lockHero[i].SetActive(i != idBoss);
        }
    }

    public void SetPowerTeam()
    {
        int power = 0;
        if (GameManager.idHrOtherMode != -1)
        {
            _setDataHeroes.SetDataInfo(GameManager.idHrOtherMode);
            power = (int)(_setDataHeroes._StatHr.hp + _setDataHeroes._StatHr.attack + _setDataHeroes._StatHr.armor);
        }
        textPower.text = power.ToString();
    }

    public void SetBoxHeroAgain()
    {
        boxHero.sprite = GameManager.idHrOtherMode != -1 ? spriteHero[GameManager.idHrOtherMode] : spriteEmpty;
    }

    public void CheckSkeleton()
    {
        for (int i = 0; i < skeletonHero.Length; i++)
        {
            skeletonHero[i].SetActive(i == GameManager.idHrOtherMode);
        }
    }
}
