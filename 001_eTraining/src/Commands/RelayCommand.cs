using System;
using System.Globalization;
using System.Windows.Input;

namespace eTraining.Commands
{
    /// <summary>
    /// Command that hands its parameter to the given action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

    /// <summary>
    /// Typed command. XAML hands a CommandParameter such as "5" as a string, so a parameter of
    /// another type is converted to T.
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action<T> execute)
            : base(param => execute(Preved(param)))
        {
        }

        private static T Preved(object param)
        {
            if (param is T hodnota)
                return hodnota;
            if (param == null)
                return default(T);
            return (T)Convert.ChangeType(param, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
