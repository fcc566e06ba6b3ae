using UnityEngine;

namespace Framework.Character
{
    /// <summary>Marks a summoned actor: who summoned it and with which skill.</summary>
    public class Minion : MonoBehaviour
    {
        public Actor Master { get; set; }

        public int SummonSkillId { get; set; }
    }
}
