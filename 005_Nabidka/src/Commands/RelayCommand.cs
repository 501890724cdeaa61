using System;

namespace Nabidka.Commands
{
    /// <summary>
    /// The command of KompetencniMatice under this module's name.
    /// </summary>
    public class RelayCommand : KompetencniMatice.Commands.RelayCommand
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }
    }

    public class RelayCommand<T> : KompetencniMatice.Commands.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute) : base(execute)
        {
        }
    }
}
