using System;
using System.Collections.Generic;
using Framework.Character;
using LanrarixGames.Util;
using UnityEngine;

namespace Framework.Talent
{
    /// <summary>
    /// Runs the teams' talents. Its table gives, for each talent set (Die.TalentType) and talent id,
    /// one prefab per level; AddTalent creates that talent under the manager, hands it the team's
    /// living actors, calls Begin, and from then on Run every frame.
    /// </summary>
    public class TalentManager : SingletonMonoBehaviour<TalentManager>
    {
        [Serializable]
        public class TalentData
        {
            public int Set;
            public int Id;
            public GameObject[] Levels;
        }

        [SerializeField]
        private TalentData[] _talents;

        private readonly List<BaseTalent> _running = new List<BaseTalent>();

        /// <summary>A talent for the player's team (heroes).</summary>
        public void AddTalent(int set, int id, int level)
        {
            AddTalent((int)TeamManager.Team.hero, set, id, level);
        }

        public void AddTalent(int team, int set, int id, int level)
        {
            var data = Array.Find(_talents, t => t.Set == set && t.Id == id);
            var talent = Instantiate(data.Levels[level], transform).GetComponent<BaseTalent>();
            talent.Players = new List<Actor>();
            foreach (var actor in FindObjectsOfType<Actor>())
            {
                if (actor.TeamId == team && !actor.Die)
                {
                    talent.Players.Add(actor);
                }
            }

            talent.Begin();
            _running.Add(talent);
        }

        private void Update()
        {
            for (int i = 0; i < _running.Count; i++)
            {
                _running[i].Run();
            }
        }
    }
}
