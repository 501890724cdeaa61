using System;

namespace KompetencniMatice.Commands
{
    /// <summary>
    /// The command of eTraining under this module's name.
    /// </summary>
    public class RelayCommand : eTraining.Commands.RelayCommand
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }
    }

    public class RelayCommand<T> : eTraining.Commands.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute) : base(execute)
        {
        }
    }
}
