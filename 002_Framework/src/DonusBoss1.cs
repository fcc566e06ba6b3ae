/*
 * Moves the boss's projectiles and thrown cheese, with type choosing the path: type 2 zigzags,
 * type 1 spirals outward around its parent, and type 0 is not moved here. Each object except type
 * 3 drags a shadow beneath it. Projectiles are destroyed when they leave the arena or the boss
 * dies, and one whose count is a multiple of 3 sends the boss running to where it left. Thrown
 * cheese is launched with RunDoJump and replaced by a trap on landing.
 */
using DG.Tweening;
using UnityEngine;
public class DonusBoss1 : MonoBehaviour
{
    public bool isRight;
    private bool isExplode;
    public int type;
    /// <summary>
    /// Shot number copied from BossLight.countAtkBoss; multiples of 3 trigger MoveToCake.
    /// </summary>
    public int count;
    public GameObject _Bosslight;
    public GameObject Cheese;
    private GameObject _Shadow;

    /// <summary>
    /// Angular speed of the spiral in radians per second. A tenth of it is the radius growth per
    /// second, so 5 gives 0.5 units per second.
    /// </summary>
    public float freq = 5.0f;
    private float radius, x, y;


    void Start()
    {
        if (type == 2)
        {
            RunDotween();
        }
        else if (type == 1)
        {
            x = transform.position.x;
            y = transform.position.y;
        }
        // Type 3 gets no shadow; the other types spawn one, and Update keeps it 0.95 below.
        if (type != 3)
        {
            _Shadow = Instantiate(Resources.Load("UIGP/Shadow")) as GameObject;
        }

    }

    public void RunDoJump(Vector2 posJump)
    {
        // One jump of height 3 lasting 0.5 s, then Explode.
        transform.DOJump(posJump, 3, 1, 0.5f).SetEase(Ease.Linear).OnComplete(Explode);
    }
    void Explode()
    {
        // Spawns the trap at the landing point with z equal to y, gives it the boss as parent, and
        // removes the thrown object.
        GameObject cheese = Instantiate(Cheese, new Vector3(transform.position.x, transform.position.y, transform.position.y), Quaternion.identity);
        cheese.GetComponent<TrapController>().parent = _Bosslight;
        Destroy(gameObject);
    }

    /// <summary>
    /// RunDotween and RunDotween2 call each other: up to y 1.1, then down to y -4, each leg
    /// shifting 0.8 in the facing direction at speed 4. This goes on until the x bounds in Update
    /// remove the object.
    /// </summary>
    private void RunDotween()
    {
        if (isRight)
        {
            transform.DOMove(new Vector2(transform.position.x + 0.8f, 1.1f), 4).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(RunDotween2);
        }
        else
        {
            transform.DOMove(new Vector2(transform.position.x - 0.8f, 1.1f), 4).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(RunDotween2);
        }
    }
    private void RunDotween2()
    {
        if (isRight)
        {
            transform.DOMove(new Vector2(transform.position.x + 0.8f, -4), 4).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(RunDotween);
        }
        else
        {
            transform.DOMove(new Vector2(transform.position.x - 0.8f, -4), 4).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(RunDotween);
        }
    }




    /// <summary>
    /// The boss's death removes the object at once. Types 0 and 1 are removed outside x [-7, 7] or
    /// y [-5, 3]; other types check only x. isExplode keeps the removal and any MoveToCake call to
    /// once.
    /// </summary>
    void Update()
    {
        if (_Bosslight.GetComponent<EnemyController>().isDeath)
        {
            // Its shadow and a spiral's holder go with it.
            Destroy(_Shadow);
            if (type == 1)
            {
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (_Shadow != null)
                _Shadow.transform.position = transform.position + new Vector3(0, -0.95f, 0);
            if (type == 0 || type == 1)
            {
                if (type == 1)
                {
                    // Sets localPosition, so the circle is centred on the parent, which type 1
                    // expects to exist and removes together with itself.
                    x = radius * Mathf.Cos(freq * Time.time);
                    y = radius * Mathf.Sin(freq * Time.time);
                    transform.localPosition = new Vector3(x, y);
                    radius += freq / 10 * Time.deltaTime;
                }
                if (transform.position.x < -7f || transform.position.x > 7 || transform.position.y < -5 || transform.position.y > 3)
                {
                    if (!isExplode)
                    {
                        isExplode = true;
                        if (count % 3 == 0 && _Bosslight != null)
                        {
                            // The target is clamped to x [-5.5, 5.5] and y [-4, 1.7], so the boss
                            // runs to a point inside the arena near the exit.
                            _Bosslight.GetComponent<BossLight>().MoveToCake(new Vector3(Mathf.Clamp(transform.position.x, -5.5f, 5.5f), Mathf.Clamp(transform.position.y, -4, 1.7f), 0));
                        }
                        Destroy(_Shadow);
                        if (type == 1)
                        {
                            Destroy(transform.parent.gameObject);
                        }
                        else
                        {
                            Destroy(gameObject);
                        }
                    }

                }
            }
            else
            {
                if (transform.position.x < -7f || transform.position.x > 7)
                {
                    if (!isExplode)
                    {
                        isExplode = true;
                        if (count % 3 == 0 && _Bosslight != null)
                        {
                            _Bosslight.GetComponent<BossLight>().MoveToCake(new Vector3(Mathf.Clamp(transform.position.x, -5.5f, 5.5f), Mathf.Clamp(transform.position.y, -4, 1.7f), 0));
                        }
                        Destroy(_Shadow);
                        Destroy(gameObject);
                    }

                }
            }


        }


    }
}
