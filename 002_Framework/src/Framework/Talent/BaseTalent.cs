/*
 * Players holds the actors a talent affects, and Begin, Run and End are empty hooks that
 * subclasses override as needed.
 */
using Framework.Character;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Talent
{
    public abstract class BaseTalent : MonoBehaviour
    {
        public List<Actor> Players { get; set; }

        public virtual void Begin()
        {
        }

        public virtual void Run()
        {
        }

        public virtual void End()
        {
        }
    }
}
