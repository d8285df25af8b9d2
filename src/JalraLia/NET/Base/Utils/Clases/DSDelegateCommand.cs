/*
 * A command that runs a delegate, asks another whether it may run, and raises CanExecuteChanged
 * when its owner calls RaiseCanExecuteChanged.
 */
using System.Windows.Input;

namespace JalraLia.NET.Base.Utils.Clases;

public class DSDelegateCommand : ICommand
{
    private readonly Action<object> _execute;
    private readonly Func<object, bool> _canExecute;

    public event EventHandler CanExecuteChanged;

    public DSDelegateCommand(Action<object> execute, Func<object, bool> canExecute)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter) => _canExecute(parameter);

    public void Execute(object parameter) => _execute(parameter);

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
