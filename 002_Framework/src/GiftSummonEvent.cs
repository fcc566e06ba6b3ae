/*
 * Shows the hero of a summon event and lets the player collect its bonus. The icon is loaded from
 * Resources by GameManager.idHeroSummonEvent. The collect button is visible only while
 * GameManager.BonusHeroSummonEvent is nonzero. OnclickCollect clears that flag, adds gems, special
 * leaves and black pearls, shows them, calls CheckPointRedWeek and hides the button again.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GiftSummonEvent : MonoBehaviour
{
    public Image IconHero;
    public GameObject btnCollect;

    public SystemEventController _systemEvent;

    void Start()
    {
        SetIconHero();
        SetBtnCollect();
    }

    void SetBtnCollect()
    {
        if (GameManager.BonusHeroSummonEvent==0)
        {
            btnCollect.SetActive(false);
        }
        
        else
        {
            btnCollect.SetActive(true);
        }
    }
    void SetIconHero()
    {
        // The path is the folder prefix plus the id, so id 5 loads IconHero/iconHero-5.
        IconHero.sprite = Resources.Load<Sprite>("IconHero/iconHero-" + GameManager.idHeroSummonEvent);
        IconHero.SetNativeSize();
    }

    public void OnclickCollect()
    {
        GameManager.BonusHeroSummonEvent = 0;
        GameManager.totalGem += 300;
        GameManager.LogEarnCurrency("SummonEvent","Gem",300);
        GameManager.totalLeafSpecial += 3;
        GameManager.totalBlackPearl += 100;
        
        // The types and numbers arrays pair by index, and the numbers match the 300, 100 and 3
        // added above.
        int[] types = new int[3] {1,15,4000};
        int[] numbers = new int[3] {300,100,3};

        _systemEvent.ShowNotificeRewardMulti(types, numbers);
        
        _systemEvent.CheckPointRedWeek();

        SetBtnCollect();
    }
}
