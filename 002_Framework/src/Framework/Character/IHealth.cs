namespace Framework.Character
{
    public interface IHealth
    {
        UnityEngine.GameObject gameObject { get; }

        float MaxHealth { get; set; }

        /// <summary>Clamped between MinHP and MaxHealth; reaching 0 kills the actor.</summary>
        float CurrentHealth { get; set; }

        float CurrentHealthPercentage { get; }

        /// <summary>While true, CurrentHealth cannot go down.</summary>
        bool Invincible { get; set; }

        /// <summary>The lowest health damage can leave; 1 keeps the actor alive.</summary>
        float MinHP { get; set; }

        void Initialize(Actor actor);

        void Reset();
    }
}
