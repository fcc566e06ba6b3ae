/*
 * Shows the end-of-run result screen with a win or loss animation, the elapsed time and that day's
 * material reward. Start plays Victory or Defeat on a Spine SkeletonGraphic, starts fireworks on a
 * win and drops the skeleton into place. It then grants the reward and fills in the time text.
 * When the animation finishes, AnimComplete waits and AfterAnim moves the skeleton away and
 * reveals Board. The reward goes into GameManager.MaterialUpgrade as soon as the screen starts,
 * before any button press, and both buttons load the Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Framework.Character;

public class SystemClearDeadCity : MonoBehaviour
{
    /// <summary>
    /// Seconds left on a 120-second clock; SettextTime shows the time used.
    /// </summary>
    public int _time;
    public Text textTime;
    public Text[] textNumberMaterial;
    public GameObject[] bonusMaterial;
    public GameObject effects;
    public RectTransform Board;
    public SkeletonGraphic skeletonWin;
    public Image[] ImageMaterial;
    public bool isWin;
    /// <summary>
    /// total is 3 on Sunday, when all three materials are given, and 1 on every other day.
    /// </summary>
    private int total, number;
    /// <summary>
    /// idmaterial is the material given on a single-material day (0 to 2); idDay is 6 only on
    /// Sunday.
    /// </summary>
    private int idmaterial;
    private int idDay;

    // Start is called before the first frame update
    void Start()
    {
        // Board stays hidden until AfterAnim reveals it once the result animation ends.
        Board.gameObject.SetActive(false);
        // The handler reacts to the end of Victory or Defeat and ignores any other animation.
        skeletonWin.AnimationState.Complete += AnimComplete;
        if(!isWin)
        {
            SetAnimSkeletonWinLose("Defeat", false);
        }   
        else
        {
            SetAnimSkeletonWinLose("Victory", false);
            StartCoroutine(StartEffectFireWork());
        }

        RectTransform rect = skeletonWin.GetComponent<RectTransform>();
        // Starts 200 units above its place and bounces down to 0 over half a second.
        rect.anchoredPosition = new Vector3(0, 200, 0);
        rect.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);
        SetBonusMaterial();
        SettextTime();
    }

    private void SettextTime()
    {
        // Example: _time 45 gives 75 seconds used, shown as 01:15. The % 60 on minutes wraps
        // anything an hour or longer.
        int elapsed = 120 - _time;
        int seconds = elapsed % 60;
        int minutes = elapsed / 60 % 60;
        textTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    void SetBonusMaterial()
    {
        // Uses the device's local day. Monday and Thursday give material 0, Tuesday and Friday
        // give 1, Wednesday and Saturday give 2, and Sunday gives all three.
        switch(DateTime.Now.DayOfWeek)
        {
            case DayOfWeek.Sunday:
                total = 3;
                idDay = 6;
                break;
            case DayOfWeek.Monday:
                total = 1;
                idmaterial = 0;
                idDay = 0;
                break;
            case DayOfWeek.Tuesday:
                total = 1;
                idmaterial = 1;
                idDay = 1;
                break;
            case DayOfWeek.Wednesday:
                total = 1;
                idmaterial = 2;
                idDay = 2;
                break;
            case DayOfWeek.Thursday:
                total = 1;
                idmaterial = 0;
                idDay = 3;
                break;
            case DayOfWeek.Friday:
                total = 1;
                idmaterial = 1;
                idDay = 4;
                break;
            case DayOfWeek.Saturday:
                total = 1;
                idmaterial = 2;
                idDay = 5;
                break;
        }

        for(int i = 0; i < bonusMaterial.Length; i++)
        {
            // On Sunday every bonus marker is shown; on other days only the one matching
            // idmaterial is shown.
            if(total == 3)
            {
                bonusMaterial[i].SetActive(true);
            }
            else
            {
                if(i == idmaterial)
                {
                    bonusMaterial[i].SetActive(true);
                }
                else
                {
                    bonusMaterial[i].SetActive(false);
                }
            }
        }

        // Mode 0 gives 4 per material on a win and 1 on a loss, and mode 1 gives 7 or 1. Mode 2
        // gives 5 or 1 to the upper slots 3 to 5. Any other mode grants nothing and leaves the
        // count texts unchanged.
        switch(GameManager.key_EasyHardHelllOtherMode)
        {
            case 0:
                if (isWin)
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 4;
                            textNumberMaterial[i].text = "x4";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 4;
                        textNumberMaterial[idmaterial].text = "x4";
                    }
                }
                else
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }
                break;

            case 1:
                if (isWin)
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 7;
                            textNumberMaterial[i].text = "x7";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 7;
                        textNumberMaterial[idmaterial].text = "x7";
                    }
                }
                else
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i] += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial] += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }
                break;

            case 2:
                // Mode 2 swaps the reward icons for sprites loaded from Resources, Material103
                // onward, one per image, each at its native size.
                for(int i = 0; i < ImageMaterial.Length; i++)
                {
                    Sprite spriteMaterial = Resources.Load<Sprite>("ImageMaterial/Material" + (i + 103));
                    ImageMaterial[i].sprite = spriteMaterial;
                    ImageMaterial[i].SetNativeSize();
                }

                if(isWin)
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Each upper-tier material also moves the ingot event forward by the
                            // same amount. Example: a Sunday win adds 5 to each of slots 3, 4 and
                            // 5 and 15 to progressCollectIngotEvent.
                            GameManager.MaterialUpgrade[i + 3] += 5;
                            GameManager.progressCollectIngotEvent += 5;
                            textNumberMaterial[i].text = "x5";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial + 3] += 5;
                        GameManager.progressCollectIngotEvent += 5;
                        textNumberMaterial[idmaterial].text = "x5";
                    }
                }
                else
                {
                    if (idDay == 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameManager.MaterialUpgrade[i + 3] += 1;
                            GameManager.progressCollectIngotEvent += 1;
                            textNumberMaterial[i].text = "x1";
                        }
                    }
                    else
                    {
                        GameManager.MaterialUpgrade[idmaterial + 3] += 1;
                        GameManager.progressCollectIngotEvent += 1;
                        textNumberMaterial[idmaterial].text = "x1";
                    }
                }
                break;
        }
    }

    IEnumerator StartEffectFireWork()
    {
        
        // Ten bursts, each parented under this object, scaled 70 to 199 and placed at random
        // within ±750 by ±350. Each is removed after 5 seconds, with 0.1 to 0.6 seconds between
        // bursts.
        for(int i = 0; i < 10; i++)
        {
            
            GameObject effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = UnityEngine.Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-750, 750), UnityEngine.Random.Range(-350, 350));
            Destroy(effect, 5);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.6f));
        }
    }

    private void AnimComplete(TrackEntry entry)
    {
        // A win waits 1 second before showing Board; a loss waits half a second.
        if(entry.animation.name == "Victory")
        {
            StartCoroutine(AfterAnim(1f));
        }
        else if(entry.animation.name == "Defeat")
        {
            StartCoroutine(AfterAnim(0.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Leaves track 0 alone if name is already playing there; the check needs track 0 to have a
        // current entry.
        if (skeletonWin.AnimationState.GetCurrent(0).Animation.name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    IEnumerator AfterAnim(float time)
    {
        yield return new WaitForSeconds(time);
        // The skeleton moves up to local y 1500 while Board scales to full size and moves to y 0
        // in a quarter second.
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
        Board.gameObject.SetActive(true);
        Board.DOScale(1, 0.25f).SetEase(Ease.Linear);
        Board.DOAnchorPosY(0, 0.25f).SetEase(Ease.Linear);
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        GameManager.indexLoading = 0;
        // Replay differs from Home only by setting indexMain to 2 before loading the same Loading
        // scene.
        GameManager.indexMain = 2;
        SceneManager.LoadScene("Loading");
    }
}
