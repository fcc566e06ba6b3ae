/*
 * Keeps one actor's current and maximum health and routes every change through the CurrentHealth
 * setter. That setter ignores changes once the actor is dead and drops decreases while Invincible.
 * It then clamps the value, and on reaching 0 it marks the actor dead and broadcasts. The
 * Messenger listeners exist only while the component is enabled. Initialize sets the actor, the
 * cached id and the hp listener.
 */
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// The actor's health. MaxHealth follows the "hp" attribute. Answers "hchange" (instance id,
    /// amount: heal or, negative, harm) and "buffh" (game object, amount healed); "sachealth" only
    /// tells that health is paid (the payer lowers it). Reaching 0 kills the actor and broadcasts "hzero" with its
    /// instance id.
    /// </summary>
    public class Health : MonoBehaviour, IHealth
    {
        private Actor _actor;
        private float _maxHealth;
        private float _currentHealth;
        private int _id;

        public float MaxHealth
        {
            get { return _maxHealth; }
            set
            {
                // Raising the maximum keeps the current share of health.
                float percentage = CurrentHealthPercentage;
                _maxHealth = value;
                // For example, 50 of 100 followed by a maximum of 200 gives 100.
                _currentHealth = Mathf.Clamp(_maxHealth * percentage, 0f, _maxHealth);
            }
        }

        public float CurrentHealth
        {
            get { return _currentHealth; }
            set
            {
                if (_actor != null && _actor.Die)
                {
                    return;
                }

                if (Invincible && value < _currentHealth)
                {
                    return;
                }

                // The floor is the lower of MinHP and the current health, so health already under
                // MinHP cannot be pushed lower. With MinHP 1, 10 minus 15 leaves 1; with MinHP 0
                // it reaches 0 and the actor dies.
                _currentHealth = Mathf.Clamp(value, Mathf.Min(MinHP, _currentHealth), _maxHealth);
                if (_currentHealth <= 0f)
                {
                    _currentHealth = 0f;
                    if (_actor != null)
                    {
                        _actor.Die = true;
                    }

                    Messenger.Broadcast("hzero", _id);
                }
            }
        }

        public float CurrentHealthPercentage
        {
            // A zero maximum reads as 0 instead of dividing by zero.
            get { return _maxHealth > 0f ? _currentHealth / _maxHealth : 0f; }
        }

        public bool Invincible { get; set; }

        public float MinHP { get; set; }

        public void Initialize(Actor actor)
        {
            _actor = actor;
            _id = gameObject.GetInstanceID();
            // Removing first keeps a repeated Initialize from registering the handler twice.
            _actor.Attribute.RemoveListener("hp", OnMaxHealthChanged);
            _actor.Attribute.AddListener("hp", OnMaxHealthChanged);
            Reset();
        }

        public void Reset()
        {
            Invincible = false;
            MinHP = 0f;
            // Refills to whatever the maximum is at this moment.
            _currentHealth = _maxHealth;
        }

        private void OnMaxHealthChanged(float value)
        {
            MaxHealth = value;
        }

        private void OnEnable()
        {
            Messenger.AddListener<int, float>("hchange", OnHealthChange);
            Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
            Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
        }

        private void OnHealthChange(int id, float amount)
        {
            // Matches by instance id, while buffh matches the GameObject reference.
            if (id == gameObject.GetInstanceID())
            {
                CurrentHealth += amount;
            }
        }

        private void OnBuffHealth(GameObject target, float amount)
        {
            if (target == gameObject)
            {
                CurrentHealth += amount;
            }
        }
    }
}
