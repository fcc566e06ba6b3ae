using Framework.Tasks;
using LanrarixGames.TaskManagement;
using UnityEngine;

namespace Framework.Skill
{
    /// <summary>
    /// A skill made of the tasks on its object and children: casting runs them one after another,
    /// and the skill ends when the last is complete. Detached from any actor's skill engine (a
    /// spawned task runner), it runs itself each frame.
    /// </summary>
    public class MultiTaskSkill : BaseSkill
    {
        private Task[] _tasks;
        private TaskRunner _runner;

        public override void UnityAwake()
        {
            base.UnityAwake();
            _tasks = GetComponentsInChildren<Task>();
            _runner = new TaskRunner(_tasks);
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            foreach (var task in _tasks)
            {
                var skillTask = task as SkillTask;
                if (skillTask != null)
                {
                    if (Caster != null)
                    {
                        skillTask.Caster = Caster;
                    }

                    skillTask.Skill = this;
                }
            }

            _runner.Begin();
            if (_runner.IsCompleted)
            {
                IsExecuting = false;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            _runner.Run();
            if (_runner.IsCompleted)
            {
                IsExecuting = false;
            }
        }

        private void Update()
        {
            if (Engine == null)
            {
                Tick();
            }
        }
    }
}
