/*
 * Spawns a burst of falling fire stones as children of this object, passing each one the owner
 * object, the crit damage, an optional type and the facing. It destroys itself one second after
 * the last spawn, or at once when the next wave starts.
 */
using System.Collections;
using UnityEngine;
public class CircleFireController : MonoBehaviour {
    public GameObject FireStone;
    public GameObject _object;
    public bool isRight;
    public int type;
    public float critDamage;

    private void Start() {
        StartCoroutine(FireStoneFall());
    }
    // Update is called once per frame
    private void Update() {
        if (GameManager.NextWave)
            Destroy(gameObject);
    }
    private IEnumerator FireStoneFall() {

        // Twenty stones 0.2 s apart spread the burst over about 4 s; each lands at a random local
        // offset, x between -1.2 and 1.4, y between -0.4 and 0.4.
        for (int i = 0; i < 20; i++) {
            Vector3 pos = new Vector3(Random.Range(-1.2f, 1.4f), Random.Range(-0.4f, 0.4f), 0);
            GameObject _fireStone = (GameObject)Instantiate(FireStone);
            _fireStone.GetComponent<CompleteSkeletonAnim>()._object = _object;
            _fireStone.GetComponent<CompleteSkeletonAnim>().critDmg=critDamage;
            _fireStone.transform.parent = this.transform;
            _fireStone.transform.localPosition = pos;
            // Types below 10 leave the prefab's own type unchanged.
            if (type >= 10) {
                _fireStone.GetComponent<CompleteSkeletonAnim>().type = type;
            }
            if (isRight)
                _fireStone.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;

            yield return new WaitForSeconds(0.2f);
        }
        Destroy(gameObject, 1);
    }
}
