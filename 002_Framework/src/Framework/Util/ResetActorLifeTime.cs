/*
 * When this object is disabled, sets the referenced LifeTimeActor's LifeTime back to _lifeTime, if
 * a reference is assigned.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Util
{
    public class ResetActorLifeTime : MonoBehaviour
    {
        [SerializeField] private LifeTimeActor _lifeTimeActor;
        [SerializeField] private float _lifeTime;

        private void OnDisable()
        {
            if (_lifeTimeActor != null)
            {
                _lifeTimeActor.LifeTime = _lifeTime;
            }
        }
    }
}
