using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team panel of the gold dungeon and Dead City lobbies: one box per battle slot showing the
/// hero placed there, each placed hero's figure standing at its slot, and the team's power (the
/// sum of the heroes' hp, attack and armour as the battle works them out).
/// </summary>
public class PickHero : MonoBehaviour
{
    public Image[] boxHero;
    public Sprite[] spriteHero;
    public Sprite spriteEmpty;
    public GameObject[] skeletonHero;
    public Transform[] posHero;
    public Text textPower;
    public SetDataHeroesGamePlay _setDataHeroes;

    void Start()
    {
        SetPowerTeam();
        SetBoxHeroAgain();
        SetSkeletonStart();
    }

    /// <summary>A tap on a slot's box opens the lobby's hero picker.</summary>
    public void OnclickHero(int id)
    {
        GoldDungeon goldDungeon = GetComponentInParent<GoldDungeon>();
        if (goldDungeon != null)
            goldDungeon.OnclickModify();
        else
            GetComponentInParent<DeadCityController>().OnclickModify();
    }

    public void SetPowerTeam()
    {
        int power = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _setDataHeroes.SetDataInfo(GameManager.heroesBattle[i]);
                power += (int)(_setDataHeroes._StatHr.hp + _setDataHeroes._StatHr.attack + _setDataHeroes._StatHr.armor);
            }
        }
        textPower.text = power.ToString();
    }

    public void SetBoxHeroAgain()
    {
        for (int i = 0; i < boxHero.Length; i++)
        {
            int idHero = GameManager.heroesBattle[i];
            boxHero[i].sprite = idHero != -1 ? spriteHero[idHero] : spriteEmpty;
        }
    }

    public void SetSkeletonStart()
    {
        for (int i = 0; i < skeletonHero.Length; i++)
        {
            skeletonHero[i].SetActive(false);
        }
        for (int i = 0; i < posHero.Length; i++)
        {
            int idHero = GameManager.heroesBattle[i];
            if (idHero != -1)
            {
                skeletonHero[idHero].SetActive(true);
                skeletonHero[idHero].transform.SetParent(posHero[i]);
                skeletonHero[idHero].transform.localPosition = Vector3.zero;
            }
        }
    }
}
