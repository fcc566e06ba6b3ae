/*
 * Links one leg's Actor to the RebirthMaster head that controls its rebirth.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class RebirthMinion : MonoBehaviour
    {
        public RebirthMaster RebirthMaster;
        public Actor Minion;
    }
}
