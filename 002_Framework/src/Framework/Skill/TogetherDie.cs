/*
 * Ties linked actors' lives to this object's actor through the global "hzero" message, which
 * carries the instance id of a game object whose health reached zero. When the id is this object's
 * own, every linked actor loses invincibility, its health is set to zero, and the list is cleared.
 * With _twoWay on, the ids of linked actors are also tracked. Each of their deaths removes that
 * actor, and the last death zeroes this actor's health. Awake replaces any serialized list with an
 * empty one, so AddLinkedActor must come after Awake.
 */
using System;
using TelraNor.StateMachine;
using Framework.Character;
using System.Collections.Generic;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class TogetherDie : MonoBehaviour
    {
        public List<Actor> LinkedActors { get { return _linkedActors; } }

        [SerializeField] private bool _twoWay = false;
        [SerializeField] private List<Actor> _linkedActors;

        private Actor _actor;
        private HashSet<int> _ids;

        private void OnDisable()
        {
            if (_ids != null)
            {
                _ids.Clear();
            }
        }

        private void Awake()
        {
            Messenger.AddListener<int>("hzero", OnMasterDie);
            _actor = GetComponent<Actor>();
            _linkedActors = new List<Actor>();
            // The id set exists only when _twoWay was on at Awake.
            if (_twoWay)
            {
                _ids = new HashSet<int>();
            }
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<int>("hzero", OnMasterDie);
        }

        private void OnMasterDie(int id)
        {
            if (id == gameObject.GetInstanceID())
            {
                for (int i = _linkedActors.Count - 1; i >= 0 ; --i)
                {
                    var actor = _linkedActors[i];
                    if (actor != null)
                    {
                        actor.Health.Invincible = false;
                        actor.Health.CurrentHealth = 0;
                    }
                }

                _linkedActors.Clear();
            }
            else
            {
                // _twoWay is tested first, so the id set is never read when it was not created.
                if (_twoWay && _ids.Contains(id))
                {
                    _ids.Remove(id);
                    for (int i = _linkedActors.Count - 1; i >= 0 ; --i)
                    {
                        var actor = _linkedActors[i];
                        if (actor != null && actor.gameObject.GetInstanceID() == id)
                        {
                            _linkedActors.RemoveAt(i);
                            break;
                        }
                    }

                    // For example, with three linked legs, the third leg's death empties the list
                    // and kills this actor.
                    if (_linkedActors.Count == 0)
                    {
                        _actor.Health.CurrentHealth = 0;
                    }
                }
            }
        }

        public void Initialize()
        {

        }

        public void AddLinkedActor(Actor actor)
        {
            _linkedActors.Add(actor);
            // Ids are recorded at link time so that deaths can be matched later.
            if (_twoWay)
            {
                _ids.Add(actor.gameObject.GetInstanceID());
            }
        }
    }
}
