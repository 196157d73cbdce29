using System;
using System.Windows;

namespace Nova.Base.SplashToWPF
{
    /// <summary>
    /// Shows a wait window (a Window type with a parameterless constructor) over the program while
    /// a long step runs, with a status line, and closes it. Without a WPF application nothing is
    /// shown.
    /// </summary>
    public static class Splasher
    {
        private static Window _window;
        private static string _status;

        /// <summary>The line shown in the wait window.</summary>
        public static string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnUi(() =>
                {
                    if (_window is WaitWindow wait)
                        wait.Status = value;
                });
            }
        }

        public static void Show(Type windowType, bool isNoTaskBar = true, object owner = null)
        {
            OnUi(() =>
            {
                _window?.Close();
                _window = (Window)Activator.CreateInstance(windowType);
                _window.ShowInTaskbar = !isNoTaskBar;
                if (owner is Window window && window.IsLoaded)
                    _window.Owner = window;
                if (_window is WaitWindow wait)
                    wait.Status = _status;
                _window.Show();
            });
        }

        public static void Close()
        {
            OnUi(() =>
            {
                _window?.Close();
                _window = null;
            });
        }

        private static void OnUi(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                return;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
