/*
 * Runs every projectile, with the integer type choosing its lifetime, its targets and its effect.
 * Types below 10 act on objects tagged Enemy, Cot, WhiteGhost and Snow, and all other types act on
 * Player-tagged heroes. Start sets how long a projectile lives, and OnTriggerEnter2D applies
 * damage and the type's effect and decides whether the projectile survives the hit. The region
 * helpers spread damage, ropes or poison over GameManager.AllEnemies or AllHeroes. InfoRope and
 * InfoDesArmor must be called before the hit for types that read maxRope, time or desArmor.
 */
using DG.Tweening;
using UnityEngine;

public class BulletController : MonoBehaviour {
    public int type;
    /// <summary>
    /// How many targets a rope has taken; the first hit sets it to 1, and the spread helpers count
    /// up from there.
    /// </summary>
    private int countRope = 0;

    public int damage;
    public float peneArmor;
    public float CritDamage;
    public int isAfter;
    public bool Crittical = false;
    public bool isPeneArmor = false;
    private bool isDesArmor = false;
    public int isSkill = 0;

    //type 1
    public bool isRight;

    private bool isTrigger = false;

    /// <summary>
    /// The shooter: its PlayerController is credited for damage to enemies, and the object is
    /// passed as the source for hits on heroes.
    /// </summary>
    public GameObject _object;

    //type 15
    //process bullet move
    public GameObject Shadow;
    /// <summary>
    /// Set by MoveToPlayer so Explode can stop the movement.
    /// </summary>
    Tween _tween;

    /// <summary>
    /// Cap on enemies a type 1 rope can hold, first target included; it stays 0 until InfoRope is
    /// called, so no spread happens without it.
    /// </summary>
    private int maxRope;
    /// <summary>
    /// Rope and fire duration from InfoRope, also read by types 3 and 5.
    /// </summary>
    private float time;
    private int desArmor;

    //type mushRoom
    public GameObject EffMushRoom;
    // Use this for initialization
    void Start() {
        // Type 14 explodes after 3 s unless a hero touches it first. Types 15 and 20 get no
        // lifetime here, type 0 lasts 0.55 s, and every other type lasts 1 s.
        if(type == 14) {
            Invoke("Explode", 3);
        } else if(type == 15 || type == 20) {
            return;
        } else if(type == 0) {
            Destroy(gameObject, 0.55f);
        } else {
            Destroy(gameObject, 1f);
        }
    }

    //type 15
    public void MoveToPlayer(Vector3 pos3) {
        // Speed-based at 3 units per second, so a target 6 units away is reached in 2 s, and then
        // the shadow appears.
        _tween = transform.DOMove(pos3, 3f).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(ShowShadow);
    }

    void ShowShadow() {
        Shadow.SetActive(true);
    }

    void Explode() {
        // Stops a MoveToPlayer tween so the explosion stays in place.
        if(_tween != null) {
            _tween.Kill();
        }
        // The guard makes the explosion happen once if Explode runs twice, for example when a
        // second hero walks in while it plays: no new animation, sound or damage.
        if(GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName != "animation") {
            GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            if(type == 14) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("GamePlaySFX", 1, null, 0f, "fireExplosion");
            }
            Shadow.SetActive(false);
            // Passing 0 as type means heroes within 1.5 take damage without poison.
            KillPlayerInRegion(1.5f, 0);
            Destroy(gameObject, 0.5f);
        }
    }

    bool checkSlowEnemy() {
        bool isSlow = false;
        // When levelTalentAtkFake[3] is above 0, a roll below 10 out of 0 to 100 gives a 10% slow
        // chance.
        if(GameManager.levelTalentAtkFake[3] > 0) {
            float rand = Random.Range(0f, 100f);
            if(rand < 10f) {
                isSlow = true;
            }
        }
        return isSlow;
    }

    void OnTriggerEnter2D(Collider2D target) {
        if(type < 10) {
            if(target.gameObject.CompareTag("Enemy")) {
                switch(type) {
                    case 0:
                        target.gameObject.GetComponent<EnemyController>().get_hitPlayer(damage, _object.GetComponent<PlayerController>(), isSkill, Crittical, CritDamage, isPeneArmor, peneArmor, false, isAfter);
                        if(checkSlowEnemy()) {
                            target.gameObject.GetComponent<EnemyController>().Slow(2f, 20);
                        }
                        if(isDesArmor) {
                            target.gameObject.GetComponent<EnemyController>().DesArmor(desArmor, 10f);
                        }
                        break;
                    case 1:
                        // Counts the struck enemy itself toward maxRope before spreading.
                        countRope = 1;
                        target.gameObject.GetComponent<EnemyController>().Rope(time);
                        // Fire gets the duration truncated to whole seconds here; for example,
                        // time 2.8 gives 2.
                        target.gameObject.GetComponent<EnemyController>().Fire(_object.GetComponent<PlayerController>(), damage, (int)time);
                        RopeEnemyInRegion(target.gameObject);
                        break;
                    case 2://left right
                        // Passes 3 as isSkill regardless of the field, then knocks the enemy 1.4
                        // units along the shot, clamped to x between -5.5 and 5.5.
                        target.gameObject.GetComponent<EnemyController>().get_hitPlayer(damage, _object.GetComponent<PlayerController>(), 3, Crittical, CritDamage, isPeneArmor, peneArmor, false, isAfter);
                        if(isRight) {
                            target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x + 1.4f, -5.5f, 5.5f), 0.4f).SetEase(Ease.Linear);
                        } else {
                            target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x - 1.4f, -5.5f, 5.5f), 0.4f).SetEase(Ease.Linear);
                        }
                        break;
                    case 3: //fire
                        target.gameObject.GetComponent<EnemyController>().Fire(_object.GetComponent<PlayerController>(), damage, time);
                        target.gameObject.GetComponent<EnemyController>().get_hitPlayer(damage, _object.GetComponent<PlayerController>(), isSkill, Crittical, CritDamage, isPeneArmor, peneArmor, false, isAfter);
                        if(checkSlowEnemy()) {
                            target.gameObject.GetComponent<EnemyController>().Slow(2f, 20);
                        }
                        break;
                    case 4://stun
                        target.gameObject.GetComponent<EnemyController>().get_hitPlayer(damage, _object.GetComponent<PlayerController>(), isSkill, Crittical, CritDamage, isPeneArmor, peneArmor, false, isAfter);
                        target.gameObject.GetComponent<EnemyController>().Sock(2f);
                        break;
                    case 5:
                        target.gameObject.GetComponent<EnemyController>().Fire(_object.GetComponent<PlayerController>(), damage, time);
                        // Splashes 5 damage around the bullet, which includes the struck enemy
                        // when it is within 1.5.
                        KillEnemyInRegion(1.5f);
                        break;
                    case 6:
                        // isTrigger keeps the bomb to the first enemy, even if several overlap
                        // before the bullet is destroyed.
                        if(!isTrigger) {
                            target.gameObject.GetComponent<EnemyController>().Bomb(_object.GetComponent<PlayerController>(), damage);
                            isTrigger = true;
                        }
                        break;
                }
                // Types 2 and 4 pierce and keep flying until their 1 s lifetime ends; all other
                // types stop at the first enemy.
                if(type != 2 && type != 4) {
                    Destroy(gameObject);
                }

            } else if(target.gameObject.CompareTag("Cot")) {
                // Type 1 deals no damage to Cot objects but is still destroyed.
                if(type != 1) {
                    target.gameObject.GetComponent<CotController>().getHit(damage);
                }
                if(type != 2 && type != 4) {
                    Destroy(gameObject);
                }
            } else if(target.gameObject.CompareTag("WhiteGhost")) {
                // Every type hits a WhiteGhost, and none is destroyed by it.
                target.gameObject.GetComponent<WhiteGhost>().getHit();
            } else if(target.gameObject.CompareTag("Snow")) {
                // Type 1 ignores Snow entirely and keeps flying.
                if(type != 1) {
                    target.gameObject.GetComponent<Snowman>().get_hit();
                    if(type != 2 && type != 4) {
                        Destroy(gameObject);
                    }
                }
            }
        } else {
            if(target.gameObject.CompareTag("Player")) {
                // Type 20 never deals damage; it only pushes.
                if(type != 20) {
                    if(target.gameObject.GetComponent<PlayerController>() != null) {
                        // Direct damage lands before the type's extra effect.
                        target.gameObject.GetComponent<PlayerController>().get_hit(damage, _object, Crittical, isSkill, false, false, false, false);
                    }
                    switch(type) {
                        case 31:
                            // With the first hero counted, RopeHeroesInRegion can rope up to five
                            // more.
                            countRope = 1;
                            target.gameObject.GetComponent<PlayerController>().Rope(5f, 1);
                            RopeHeroesInRegion(target.gameObject);
                            break;
                        case 32:
                            if(!isTrigger) {
                                target.gameObject.GetComponent<PlayerController>().Bomb(_object);
                                isTrigger = true;
                            }
                            break;
                        case 33:
                            if(isRight) {
                                target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x + 1f, -5f, 5f), 0.4f).SetEase(Ease.Linear);
                            } else {
                                target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x - 1f, -5f, 5f), 0.4f).SetEase(Ease.Linear);
                            }
                            break;
                        case 14:
                            // Cancels the 3 s timer so the explosion happens on contact.
                            CancelInvoke("Explode");
                            Explode();
                            break;
                        case 15:
                            // Raises NoHitDonus only when the struck hero is the one in battle
                            // slot 0.
                            if(target.gameObject.GetComponent<PlayerController>().idHr == GameManager.heroesBattle[0]) {
                                EventManager.TriggerEvent("NoHitDonus", 0);
                            }
                            break;
                        case 19: //slow & slow Atk Speed
                            target.gameObject.GetComponent<PlayerController>().Slow(3f);
                            target.gameObject.GetComponent<PlayerController>().SlowAtkSpeed(3f);
                            break;
                    }
                } else if(Mathf.Abs(transform.position.y - target.transform.position.y) <= 0.4f) {
                    if(isRight) {
                        target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x + 1f, -5f, 5f), 0.5f).SetEase(Ease.Linear);
                    } else {
                        target.gameObject.transform.DOMoveX(Mathf.Clamp(target.gameObject.transform.position.x - 1f, -5f, 5f), 0.5f).SetEase(Ease.Linear);
                    }
                }
                // Types 14, 15, 20 and 33 survive a hero hit: 14 removes itself in Explode, 33
                // falls to its 1 s lifetime, and 15 and 20 have no lifetime from Start.
                if(type != 14 && type != 15 && type != 20 && type != 33) {
                    Destroy(gameObject);
                }
            }
        }
    }

    public void DestroyG() {
        Destroy(gameObject);
    }

    ///////////////////////////////////////////////////////
    public void InfoRope(int _maxRope, float _timeRope) {
        // Sets the cap for a type 1 rope; because maxRope counts the first target, 3 ropes that
        // target plus two neighbours.
        maxRope = _maxRope;
        time = _timeRope;
    }

    public void InfoDesArmor(int _desArmor) {
        // Only the type 0 enemy hit reads this, lowering armor by desArmor for 10 s.
        isDesArmor = true;
        desArmor = _desArmor;
    }

    //type mushRoom
    public void RunDOPath(Vector3[] posAttack) {
        // Follows a speed-based Catmull-Rom path through the given points at 7 units per second,
        // looking slightly ahead along it. On arrival, CompleteDOPath damages and poisons heroes
        // within 1 unit.
        transform.DOPath(posAttack, 7f, PathType.CatmullRom, PathMode.TopDown2D).SetLookAt(0.1f).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(CompleteDOPath);
    }
    void CompleteDOPath() {
        KillPlayerInRegion(1f, 1);
        Instantiate(EffMushRoom, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    //////////////////////////////////////////////////////
    void RopeEnemyInRegion(GameObject _Object) {
        for(int i = 0; i < GameManager.AllEnemies.Count; i++) {
            // Distance is measured from the struck enemy, not the bullet, and the struck enemy is
            // skipped so it is not roped twice.
            if(GameManager.AllEnemies[i] != _Object) {
                float distanceEnemy = Vector3.Distance(_Object.transform.position, GameManager.AllEnemies[i].transform.position);
                // Only Enemy-tagged entries add to countRope; Cot and other objects in range are
                // passed over.
                if(distanceEnemy < 3f && countRope < maxRope) {
                    if(GameManager.AllEnemies[i].CompareTag("Enemy")) {
                        GameManager.AllEnemies[i].GetComponent<EnemyController>().Rope(time);
                        GameManager.AllEnemies[i].gameObject.GetComponent<EnemyController>().Fire(_object.GetComponent<PlayerController>(), damage, (int)time);
                        countRope++;
                    }
                }
            }
        }
    }

    void RopeHeroesInRegion(GameObject _Object) {
        for(int i = 0; i < GameManager.AllHeroes.Count; i++) {
            if(GameManager.AllHeroes[i] != _Object) {
                float distanceHero = Vector3.Distance(_Object.transform.position, GameManager.AllHeroes[i].transform.position);
                // Every hero in range counts toward the cap of 6, whether or not the Player tag
                // check below passes.
                if(distanceHero < 3f && countRope < 6) {
                    if(GameManager.AllHeroes[i].CompareTag("Player")) {
                        GameManager.AllHeroes[i].GetComponent<PlayerController>().Rope(5f, 1);
                    }
                    countRope++;
                }
            }
        }
    }

    void KillEnemyInRegion(float radius) {
        for(int i = 0; i < GameManager.AllEnemies.Count; i++) {

            // Unlike the rope spread, this measures from the bullet and skips no one.
            float distance = Vector2.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
            if(distance < radius) {
                if(GameManager.AllEnemies[i].CompareTag("Enemy")) {
                    // Deals a flat 5 damage with isSkill 0, regardless of the bullet's damage
                    // field.
                    GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer(5, _object.GetComponent<PlayerController>(), 0, Crittical, CritDamage, isPeneArmor, peneArmor, false, isAfter);
                }
                else if(GameManager.AllEnemies[i].CompareTag("Cot")) {
                    GameManager.AllEnemies[i].GetComponent<CotController>().getHit(5);
                }
            }
        }
    }

    /// <summary>
    /// The type parameter hides the field; a value of 1 adds poison (2, 20) to each hit.
    /// </summary>
    void KillPlayerInRegion(float radius, int type) {
        for(int i = 0; i < GameManager.AllHeroes.Count; i++) {
            float distance = Vector2.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
            if(distance < radius) {
                // Each hero within radius takes the bullet's damage with isSkill 0.
                GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(damage, _object, Crittical, 0, false, false, false, false);

                if(type == 1) {
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().Poison(2f, 20);
                }
            }
        }
    }
}
