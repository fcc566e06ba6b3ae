using System.Collections.Generic;
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    /// <summary>
    /// The actor's skills (every BaseSkill on the actor and its children) and its active slots.
    /// Each actor update it runs the skills, casts the passive ones and the auto-cast skills in
    /// the slots when they are ready. Locked, it casts nothing; silenced, nothing but the normal
    /// attack (id -1); a running skill that locks others keeps the rest from being cast.
    /// </summary>
    public class SkillEngine : MonoBehaviour, ISkillEngine
    {
        [SerializeField]
        private List<BaseSkill> _activeSkills = new List<BaseSkill>();

        private List<BaseSkill> _allSkills = new List<BaseSkill>();
        private bool _silence;

        public bool IsLocked { get; set; }

        public List<BaseSkill> ActiveSkills { get { return _activeSkills; } }

        public List<BaseSkill> AllSkills { get { return _allSkills; } }

        public void Initialize(Actor actor)
        {
            _allSkills = new List<BaseSkill>(actor.GetComponentsInChildren<BaseSkill>(true));
            foreach (var skill in _allSkills)
            {
                skill.Caster = actor;
                skill.Engine = this;
            }
        }

        public void Tick()
        {
            for (int i = 0; i < _allSkills.Count; i++)
            {
                _allSkills[i].Tick();
            }

            if (IsLocked)
            {
                return;
            }

            for (int i = 0; i < _allSkills.Count; i++)
            {
                var skill = _allSkills[i];
                if (skill is PassiveSkill && skill.CanCast)
                {
                    skill.Cast();
                }
            }

            for (int i = 0; i < _activeSkills.Count; i++)
            {
                var skill = _activeSkills[i];
                if (skill != null && skill.AutoCast)
                {
                    TryCast(skill);
                }
            }
        }

        public BaseSkill GetSkillById(int id)
        {
            return _allSkills.Find(skill => skill.Id == id);
        }

        /// <summary>Casts the skill if it is ready and nothing holds the engine back.</summary>
        public void CastSkillById(int id)
        {
            TryCast(GetSkillById(id));
        }

        /// <summary>Casts the skill at once, whatever else runs or locks.</summary>
        public void ForceCastSkillById(int id)
        {
            var skill = GetSkillById(id);
            if (skill != null)
            {
                skill.Cast();
            }
        }

        /// <summary>Puts the skill with newId in the active slot that holds the skill with oldId.</summary>
        public void SwapActiveSkillById(int oldId, int newId)
        {
            int index = _activeSkills.FindIndex(skill => skill != null && skill.Id == oldId);
            var newSkill = GetSkillById(newId);
            if (index >= 0 && newSkill != null)
            {
                _activeSkills[index] = newSkill;
            }
        }

        /// <summary>Ends every running skill but the passive ones.</summary>
        public void InterrupAllSkills()
        {
            foreach (var skill in _allSkills)
            {
                if (!(skill is PassiveSkill))
                {
                    skill.Interrupt();
                }
            }
        }

        public void SetSilence(bool silence)
        {
            _silence = silence;
        }

        private void TryCast(BaseSkill skill)
        {
            if (skill == null || IsLocked || !skill.CanCast || (_silence && skill.Id != -1))
            {
                return;
            }

            foreach (var other in _allSkills)
            {
                if (other != skill && other.IsRunning && other.LockOtherSkill)
                {
                    return;
                }
            }

            skill.Cast();
        }
    }
}
