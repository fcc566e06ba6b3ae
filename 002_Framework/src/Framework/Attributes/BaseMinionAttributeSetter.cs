using Framework.Character;
using UnityEngine;

namespace Framework.Attributes
{
    /// <summary>Sets a summoned minion's attributes from its master's when it is spawned.</summary>
    public abstract class BaseMinionAttributeSetter : MonoBehaviour
    {
        public abstract void SetAttributes(Actor minion, Actor master);
    }
}
