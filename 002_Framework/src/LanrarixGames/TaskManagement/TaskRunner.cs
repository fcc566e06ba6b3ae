namespace LanrarixGames.TaskManagement
{
    /// <summary>
    /// Runs tasks one after another: UnityAwake and UnityStart of every task before the first run,
    /// then for each task Begin and Run every frame until IsCompleted. A task that completes in
    /// Begin lets the next begin in the same frame; ignored tasks are skipped.
    /// </summary>
    public class TaskRunner
    {
        private readonly Task[] _tasks;
        private bool _prepared;
        private int _index;
        private bool _begun;

        public TaskRunner(Task[] tasks)
        {
            _tasks = tasks;
        }

        public bool IsCompleted { get; private set; }

        public void Begin()
        {
            if (!_prepared)
            {
                _prepared = true;
                foreach (var task in _tasks)
                {
                    task.UnityAwake();
                }

                foreach (var task in _tasks)
                {
                    task.UnityStart();
                }
            }

            _index = 0;
            _begun = false;
            IsCompleted = false;
            Advance();
        }

        public void Run()
        {
            if (IsCompleted)
            {
                return;
            }

            _tasks[_index].Run();
            Advance();
        }

        private void Advance()
        {
            while (_index < _tasks.Length)
            {
                var task = _tasks[_index];
                if (task == null || task.Ignore)
                {
                    _index++;
                    continue;
                }

                if (!_begun)
                {
                    _begun = true;
                    task.Begin();
                }

                if (!task.IsCompleted)
                {
                    return;
                }

                _index++;
                _begun = false;
            }

            IsCompleted = true;
        }
    }
}
