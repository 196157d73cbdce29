using System;
using System.Windows.Input;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// 绑定到视图的命令: runs the view model's handler with the command parameter
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
