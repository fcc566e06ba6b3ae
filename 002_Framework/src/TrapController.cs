/*
 * Runs a trap whose behaviour depends on type. Types 0 and 2 destroy themselves after 20 seconds,
 * or earlier once the parent enemy is dead. Type 1 is a Spine-animated bag started by RunDoJump:
 * it jumps, plays run2 while sliding sideways, then becomes layer 13 tagged "Bag", idles, and
 * plays attack before destroying itself.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class TrapController : MonoBehaviour {
    public int type;
    bool isRight;
    public GameObject parent;

    SkeletonAnimation skeletonBag;

    // Start is called before the first frame update
    void Start() {
        if(type == 0 || type == 2) {
            Destroy(gameObject, 20f);
        }
        else if (type == 1) {
            skeletonBag = GetComponent<SkeletonAnimation>();
            skeletonBag.state.Complete += CompleteAnim;
            skeletonBag.state.Event += ActiveSkill;
        }
    }

    // Update is called once per frame
    void Update() {
        if (type == 0 || type == 2) {
            // Needs parent set with an EnemyController.
            if (parent.GetComponent<EnemyController>().isDeath) {
                Destroy(gameObject);
            }
        }
        else if(type == 1) {
            // Copies y into z each frame, so depth follows height.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        }
    }

    private void CompleteAnim(TrackEntry entry) {
        if (entry.animation.name == "run2") {
            SetAnimBag("idle", true);
            // Integer Random.Range excludes 30, giving 25 to 29 seconds.
            Invoke("Explode", Random.Range(25, 30));
        }
        else if (entry.animation.name == "attack") {
            Destroy(gameObject);
        }
    }

    private void ActiveSkill(TrackEntry entry, Spine.Event e) {

    }

    /// <summary>
    /// Move relies on skeletonBag, which Start assigns only for type 1, so call this on type 1
    /// traps after Start.
    /// </summary>
    public void RunDoJump(Vector2 posJump, bool isR) {
        isRight = isR;
        if (isRight) {
            GetComponent<SkeletonAnimation>().skeleton.flipX = true;
        }
        transform.DOJump(posJump, 3, 1, 0.8f).SetEase(Ease.Linear).OnComplete(Move);
    }

    private void Move() {
        SetAnimBag("run2", false);
        if (isRight) {
            transform.DOMoveX(transform.position.x + 0.8f, 1.4f).SetEase(Ease.Linear).OnComplete(ChangeLayer);
        }
        else {
            transform.DOMoveX(transform.position.x - 0.8f, 1.4f).SetEase(Ease.Linear).OnComplete(ChangeLayer);
        }
    }

    void SetAnimBag(string name, bool loop) {
        // Leaves an already-current clip playing rather than restarting it.
        if (skeletonBag.AnimationName != name) {
            skeletonBag.state.SetAnimation(0, name, loop);
        }
    }

    void ChangeLayer() {
        gameObject.layer = 13;
        gameObject.tag = "Bag";
    }

    public void Explode() {
        SetAnimBag("attack", false);
    }

    
}
