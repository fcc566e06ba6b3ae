/*
 * Revives a pooled actor when it is respawned: if the pool spawns this same object while it is
 * still marked dead, its attribute updater (if any) and then the actor are reset.
 */
using UnityEngine;
using LanrarixGames.Pooling;
using Framework.Attributes;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorPooling : MonoBehaviour
    {
        private Actor _actor;
        private ActorAttributeUpdater _attributeUpdater;


        private void Awake()
        {
            _actor = GetComponent<Actor>();
            _attributeUpdater = GetComponent<ActorAttributeUpdater>();

            _actor.AnimationEngine.ClearStateOnDisable = true;



            PoolManager.OnSpawnEvent += OnSpawn;
        }

        private void OnDestroy()
        {
            PoolManager.OnSpawnEvent -= OnSpawn;
        }

        private void OnSpawn(GameObject go)
        {
            // The static spawn event fires for every pooled object, so other objects and living
            // actors are ignored.
            if(gameObject != go || _actor.Die == false)
            {
                return;
            }

            Reset();
        }

        public void Reset()
        {
            if (_attributeUpdater != null)
            {
                _attributeUpdater.Reset();
            }


            _actor.Reset();

        }
    }
}
