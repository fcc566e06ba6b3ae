using Framework.Character;
using UnityEngine;

namespace Framework.Attributes
{
    /// <summary>
    /// A hero's skill upgrades: OnSetUpgrade applies the given level of the given skill (0, 1, 2
    /// ... as each hero's upgrader numbers them) to the actor this sits on.
    /// </summary>
    public abstract class BaseLevelUpgrader : MonoBehaviour
    {
        public Actor Actor { get; private set; }

        protected virtual void Awake()
        {
            Actor = GetComponentInParent<Actor>();
        }

        public abstract void OnSetUpgrade(int skillId, int level);

        /// <summary>
        /// A skill's damage as a share of attack (1.5 for 150%) turned into the value of the
        /// damage source's percentage modifier on top of the attack: 0.5.
        /// </summary>
        protected float ConvertPercentageToAttributeValue(float percentage)
        {
            return percentage - 1f;
        }
    }
}
