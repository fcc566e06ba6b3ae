using Framework.Character;
using UnityEngine;

namespace Framework.Item
{
    /// <summary>An item worn by Actor: Begin when it is put on, Execute while worn, End when taken off.</summary>
    public abstract class BaseItem : MonoBehaviour
    {
        public Actor Actor { get; set; }

        public abstract void Begin();

        public abstract void Execute();

        public abstract void End();
    }
}
