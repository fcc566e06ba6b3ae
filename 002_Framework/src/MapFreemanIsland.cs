/*
 * Map tile variant for the extension island. It reuses MapController's fields and helpers but
 * replaces its setup and callbacks. Its Start does not call the base Start, so only this class's
 * own handlers are hooked, and the scroll skeleton is never subscribed or hidden. Locking, opening
 * and unlocking here never touch the paper scroll.
 */
using Spine;
using Spine.Unity;
using DarkTonic.MasterAudio;
using UnityEngine;

public class MapFreemanIsland : MapController
{

    // Use this for initialization
    public override void Start()
    {
        // Hooks this class's private handlers; the base class's private handlers stay
        // unsubscribed.
        skeletonMap.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(this.AnimationComplete);
        skeletonMap.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(this.ActiveEvent);
    }
    void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "idle2")
        {
            // "born" and "unlock" are treated the same here: once either ends on the focused tile
            // (`id == 1`), scrolling is unlocked and the tile becomes clickable. This step does
            // not open a scroll or check the tutorial.
            if (entry.animation.name == "born" || entry.animation.name == "unlock")
            {
                if (id == 1)
                {
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;
                }
            }
        }
    }
    public override void Unlock()
    {
        // Hides the name first, because this Start, unlike the base one, never hid it.
        NameMap.SetActive(false);
        base.Unlock();
    }
    public override void Lock()
    {
        // A locked island only idles; it shows no scroll.
        SetAnimMap("idle", true);
    }
    public override void OpenMap()
    {
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }
    void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        // Only "start" and "end" are handled; a "paper" event does nothing on this tile.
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
    }

}
