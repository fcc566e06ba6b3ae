/*
 * Ranged summoned unit that shoots when 2.2 to 4 units from its target and level with an aim
 * point, runs sideways when closer, and otherwise steers toward the target. The attack animation's
 * "attack" event fires an arrow credited to the witch. It destroys itself when the next wave
 * begins.
 */
using UnityEngine;
using Spine;

public class Unit2 : PlayerController {
    public GameObject bullet;
    public GameObject _Witch;
    // Update is called once per frame
    public override void Update() {
        if (GameManager.NextWave)
            Destroy(gameObject);

        base.Update();
    }
    public override void ShowAttackCom() {
        // The aim point is the target's y minus a quarter of its BoxCollider2D height; within 0.2
        // of it the unit counts as level.
        if (distance < 4 && distance > 2.2f
            && _target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f
            && !isRun && !isRope && !isSock && !isIce) {
            SetUnit2ComAttack();
        } else if (distance < 2.2f
            && _target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f
            && isComplete && !isAttacking && !isRope && !isSock && !isIce) {
            // typeMove 0 runs left and 1 runs right; past x 5.5 or -5.5 the direction is forced
            // back toward the middle.
            isRun = true;
            if (transform.position.x > 5.5f) {
                typeMove = 0;
            }
            if (transform.position.x < -5.5f) {
                typeMove = 1;
            }
            RunTwoDirection();
            SetAnim("run", true, BaseSpeed() / speed * tscaleS);
        } else if (distance > 2.6f && _target != null && !isAttacking) {
            isRun = false;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e) {
        if (e.Data.Name == "attack") {
            ShowArrowAttack(bullet, new Vector3(0.3f, 0.6f, 0), 300);
        }
    }
    void ShowArrowAttack(GameObject prefab, Vector3 pos, float _force) {
        GameObject shot;
        if (isright) {
            shot = Instantiate(prefab, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            // The arrow gets a single push of 300 along the facing; leftward shots mirror the
            // offset and flip the sprite with a negative x scale.
            shot.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _force);
        } else {
            shot = Instantiate(prefab, transform.position + new Vector3(-pos.x, pos.y, 0), Quaternion.identity);  
            shot.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * _force);
            shot.transform.localScale = new Vector3(-1, 1, 1);
        }
        shot.GetComponent<BulletController>()._object = _Witch;
        shot.GetComponent<BulletController>().isSkill = 3;
        shot.GetComponent<BulletController>().damage = 10;
        shot.GetComponent<BulletController>().isRight = isright;
    }
    public override void Running() {
        // Near either edge a run back toward the middle is forced; otherwise the unit approaches
        // through checkUpdownPLayerCom unless it is already running away.
        if (transform.position.x > 5.5f) {
            isRun = true;
            typeMove = 0;

        } else if (transform.position.x < -5.5f) {
            isRun = true;
            typeMove = 1;
        }
        if (!isAttack && !isAttacking && !isRope && !isSock && !isIce) {
            if (!isRun) {
                if (transform.position.x < _target.transform.position.x) {
                    checkUpdownPLayerCom(0);
                } else {
                    checkUpdownPLayerCom(1);
                }
            } else {
                RunTwoDirection();
            }
            SetAnim("run", true, BaseSpeed() / speed * tscaleS);
        }
    }
    void RunTwoDirection() {
        if (typeMove == 0) {
            rigi.velocity = new Vector2(-BaseSpeed(), 0);
            skeletonPlayer.skeleton.FlipX = true;
        } else {
            rigi.velocity = new Vector2(BaseSpeed(), 0);
            skeletonPlayer.skeleton.FlipX = false;
        }
    }
    /// <summary>
    /// type 0 means the target is to the right, so the unit moves and faces right; type 1 is the
    /// reverse, and side carries that sign into the diagonal moves.
    /// </summary>
    void checkUpdownPLayerCom(int type) {
        float speedx;
        int side;
        if (type == 0) {
            speedx = BaseSpeed();
            side = 1;
            skeletonPlayer.skeleton.FlipX = false;
        } else {
            speedx = -BaseSpeed();
            side = -1;
            skeletonPlayer.skeleton.FlipX = true;
        }
        // More than 0.2 below the aim point it moves up, more than 0.2 above it moves down, and
        // when level it only moves horizontally toward the target.
        if (transform.position.y < _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4
            && Mathf.Abs((transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4))) > 0.2f) {
            checkConditionMove(0.6f, speedx, side);
        } else if (transform.position.y > _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4
            && Mathf.Abs((transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4))) > 0.2f) {
            checkConditionMove(-0.6f, speedx, side);
        } else {
            rigi.velocity = Vector2.right * speedx;
        }
    }
    /// <summary>
    /// In firing range it moves only vertically; closer it backs away diagonally, farther it closes
    /// in. Example: spd 2, side 1, numberY 0.6, distance 1.5 gives velocity (-1.2, 1.2).
    /// </summary>
    void checkConditionMove(float numberY, float spd, int side) {
        if (distance < 4 && distance > 2.2f) {
            rigi.velocity = new Vector2(0, numberY * speed);
        } else if (distance <= 2.2f) {
            rigi.velocity = new Vector2(-0.6f, numberY * side) * spd;
        } else {
            rigi.velocity = new Vector2(0.6f, numberY * side) * spd;
        }
    }
    void SetUnit2ComAttack() {
        isAttack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking) {
            checkDirection();
        }
        isAttacking = true;
        SetAnim("attack", false, BaseAtkSpeed());
    }
}
