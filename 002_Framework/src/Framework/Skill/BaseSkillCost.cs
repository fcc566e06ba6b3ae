using UnityEngine;

namespace Framework.Skill
{
    /// <summary>What casting the skill on the same object costs; the skill cannot be cast unless CanCast.</summary>
    public abstract class BaseSkillCost : MonoBehaviour
    {
        public abstract bool CanCast();

        public abstract bool Consume();
    }
}
