/*
 * Handles renaming the player: the board pops in, the first name (while GameManager.userName is
 * empty) is free, and later renames cost 500 gems behind a confirmation panel. OnclickAccept
 * checks the gem balance and validates the typed name. It then either applies the name directly or
 * opens Notifice, whose yes button OnclickOKSUre charges the gems and applies the name through
 * InfoCharacterController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class EnterNameInfo : MonoBehaviour
{
    /// <summary>
    /// A name containing any of these characters is rejected; letters, digits and spaces are not
    /// listed and pass.
    /// </summary>
    private readonly char[] delimiters = new char[] { '[', ']', '{', '}', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '+', '_', '=', '<', '>', '?', '`', '~', ':', ';', ',', '.', '/', '|', '\"', '\'', '\\' };
    bool isFirstTime;
    public InfoCharacterController _InfoChar;
    public GameObject Board,GemPrice,Notifice;
    public Text textName;
    // Start is called before the first frame update
    private void Start()
    {
        Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Board.transform.DOScale(1f,0.75f).SetEase(Ease.OutBack);
        checkFirstTime();
    }
    /// <summary>
    /// Hides the gem price for the free first name.
    /// </summary>
    private void checkFirstTime()
    {
        isFirstTime = false;
        if (GameManager.userName == string.Empty)
        {
            isFirstTime = true;
        }
        if (isFirstTime)
        {
            GemPrice.SetActive(false);
        }
        else
        {
            GemPrice.SetActive(true);
        }
    }
    public void OnclickClose()
    {
        Destroy(gameObject);
    }
    public void OnclickAccept()
    {
        if (GameManager.totalGem >= 500|| isFirstTime)
        {
            if (textName.text != string.Empty)
            {
                // Accepts 4 to 16 characters: "abc" gets the length notice and "abcd" passes.
                if (textName.text.Length > 3 && textName.text.Length <= 16)
                {
                    bool checkHasSpecialCharacter = false;
                    if (textName.text.IndexOfAny(delimiters) >= 0)
                    {
                        checkHasSpecialCharacter = true;
                    }
                    if (checkHasSpecialCharacter)
                    {
                        AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_textSpecial"), 0, 0, this.transform);
                    }
                    else if (!isFirstTime)
                    {

                        Notifice.SetActive(true);
                    }
                    else
                    {
                        _InfoChar.ChangeName(textName.text);
                        Destroy(gameObject);
                    }
                }
                else
                {
                    AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_textError"), 0, 0, this.transform);
                }
                // Clears the field after every attempt except while the confirmation is open, so
                // OnclickOKSUre can still read the typed name.
                if (!Notifice.activeSelf) textName.text = string.Empty;

            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_nothingText"), 0, 0, this.transform);
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGem"), 0, 0, this.transform);
        }
    }
    /// <summary>
    /// Charges 500 gems, adds them to the spend-gem event progress, logs the spend and applies the
    /// name; the balance was checked earlier in OnclickAccept.
    /// </summary>
    public void OnclickOKSUre()
    {
        GameManager.totalGem = GameManager.totalGem - 500;
        GameManager.progressSpendGemEvent = GameManager.progressSpendGemEvent + 500;
        GameManager.LogSpendCurrency("Rename", "Gem", 500);
        _InfoChar.ChangeName(textName.text);
        Destroy(gameObject);
    }
    public void OnclickNoSure()
    {
        Notifice.SetActive(false);
    }
}
