/*
 * Drives one map tile on the map-select screen through two Spine skeletons: the map itself and a
 * paper scroll that shows the map's name. The owning SelectMapController calls Lock, OpenMap,
 * Unlock, ShowActive or ShowMapNoSkeleton to choose the tile's state. The skeletons'
 * animation-complete and timeline-event callbacks then run the rest: reparenting, sounds, opening
 * and closing the scroll, and calling back into SelectMapController. When `id` is 1, the end of
 * the unlock sequence also re-enables map scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DarkTonic.MasterAudio;
public class MapController : MonoBehaviour
{
    public int id;
    public SkeletonGraphic skeletonMap;
    public SkeletonGraphic skeletonCuon;
    public GameObject NameMap, NameMapCuon;
    public Transform pointParent, pointTop;
    public SelectMapController _selectMap;
    public float NumberPosX;
    // Use this for initialization
    public virtual void Start()
    {
        // Start also switches map raycasts off, so the tile ignores clicks until OpenMap or the
        // end of an unlock turns them back on.
        NameMap.SetActive(false);
        if (skeletonMap != null)
        {
            skeletonMap.raycastTarget = false;
            skeletonMap.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(this.AnimationComplete);
            skeletonMap.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(this.ActiveEvent);
        }
        skeletonCuon.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(this.AnimationCompleteCuon);
        skeletonCuon.gameObject.SetActive(false);
    }

    public void SetCuonOpen()
    {
        skeletonCuon.gameObject.SetActive(true);
        // Only the x of the scroll moves, to NumberPosX; y keeps its current value.
        skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(NumberPosX, skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        SetAnimCuon("open", false);
    }
    void SetAnimCuon(string name, bool loop)
    {
        // Compares against whatever runs on track 0 and does nothing if it is the same name, so
        // repeated calls don't restart an animation that is already playing.
        if (skeletonCuon.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonCuon.AnimationState.SetAnimation(0, name, loop);
        }
    }
    void AnimationComplete(TrackEntry entry)
    {
        // Looping idle animations also raise Complete on each pass, so they are filtered out here.
        if (entry.animation.name != "idle" && entry.animation.name != "idle2")
        {
            // The end of "unlock" opens the scroll. Only the tile marked with `id == 1` by
            // SelectMapController unlocks scrolling, switches to idle2 and becomes clickable.
            if (entry.animation.name == "unlock")
            {
                SetCuonOpen();
                if (id == 1)
                {
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;
                }
                checktutorial();
            }
            else if (entry.animation.name == "born")
            {
                // "born" comes from ShowActive; once it finishes, the tile settles into the idle2
                // loop.
                SetAnimMap("idle2", true);
            }
        }
    }
    void AnimationCompleteCuon(TrackEntry entry)
    {
        if (entry.animation.name == "open")
        {
            // After "open" plays once, the name on the scroll shows and the scroll idles.
            // AfterOpen then closes it three seconds later.
            NameMapCuon.SetActive(true);
            SetAnimCuon("idle", true);
            StartCoroutine(AfterOpen());
        } else if (entry.animation.name == "close")
        {
            // When "close" finishes, the whole scroll object is hidden until SetCuonOpen or Lock
            // shows it again.
            skeletonCuon.gameObject.SetActive(false);
        }
    }
    IEnumerator AfterOpen()
    {
        yield return new WaitForSeconds(3);
        NameMapCuon.SetActive(false);
        MasterAudio.FireCustomEvent("ClosePaperScroll", this.transform);
        SetAnimCuon("close", true);
    }
    public virtual void OpenMap()
    {
        NameMapCuon.SetActive(false);
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }
    void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        // Timeline events inside the unlock animation: "start" lifts the tile under pointTop for
        // the explosion, and "end" returns it under pointParent.
        if (e.Data.name == "start")
        {
            transform.SetParent(pointTop);
            MasterAudio.FireCustomEvent("ExplosionMap", this.transform);
        }
        else if (e.Data.name == "end")
        {
            SetMapBackPointParent();
            MasterAudio.FireCustomEvent("UnlockMap", this.transform);
        }
        else if (e.Data.name == "paper")
        {
            // Does the same as the end of "unlock", except it does not switch to idle2. This lets
            // a skeleton that keys a "paper" event open the scroll before its animation ends.
            SetCuonOpen();
            if (id == 1)
            {
                _selectMap.OpenScroll();
                NameMap.SetActive(true);
                skeletonMap.raycastTarget = true;
            }
            checktutorial();
        }
    }
    void checktutorial()
    {
        // Only tutorial steps 1, 4, 5 and 6 bring up the tutorial overlay; other steps leave the
        // screen as is.
        if (GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_1
        || GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_4
        || GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_5
        || GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_6
        )
        {
            _selectMap.Tutorial1();
        }

    }
    public void SetMapBackPointParent()
    {

        transform.SetParent(pointParent);
    }
    protected void SetAnimMap(string name, bool loop)
    {
        // Unlike SetAnimCuon, this skips the work when there is no map skeleton.
        if (skeletonMap != null && skeletonMap.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonMap.AnimationState.SetAnimation(0, name, loop);
        }
    }
    public virtual void Unlock()
    {
        SetAnimMap("idle", true);
        // Plays idle first, then switches to the one-shot "unlock" after a one-second wait. That
        // completion drives the handlers above.
        StartCoroutine(AfterIdle());
    }
    public virtual void Lock()
    {
        SetAnimMap("idle", true);
        // A locked tile keeps its scroll visible with the name on it, and is not hidden as in
        // Start.
        NameMapCuon.SetActive(true);
        skeletonCuon.gameObject.SetActive(true);
    }
    IEnumerator AfterIdle()
    {
        yield return new WaitForSeconds(1);
        SetAnimMap("unlock", false);
    }
    public void ShowActive()
    {
        NameMap.SetActive(false);
        MasterAudio.FireCustomEvent("StoneMap", this.transform);
        SetAnimMap("born", false);
    }
    public void HideNameMap()
    {
        NameMap.SetActive(false);
    }
    public void ShowNameMap()
    {
        NameMap.SetActive(true);
    }
    public void ShowMapNoSkeleton()
    {
        // Opens the scroll, restores scrolling and shows the name without playing any map
        // animation. checkScroll uses this for the last map.
        SetCuonOpen();
        _selectMap.OpenScroll();
        NameMap.SetActive(true);
    }


}
