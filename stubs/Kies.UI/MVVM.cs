// Stand-in for the host program, which is not available here: the host's MVVM base types
// (Kies.MVVM), as far as the plug-in calls them.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Kies.MVVM
{
    /// <summary>
    /// Base of the host's view models: raises PropertyChanged and carries a display name.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The name the host shows for the view model.
        /// </summary>
        public string DisplayName { get; set; }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Raised when a property of the view model changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged once for each name given.
        /// </summary>
        protected void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (var name in propertyNames)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }

    /// <summary>
    /// A command that runs a delegate, optionally guarded by a predicate.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        #endregion

        #region Constructors

        /// <summary>
        /// A command that can always run.
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// A command that runs only when the predicate allows it.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        #endregion

        #region ICommand

        /// <summary>
        /// Not raised by the stand-in; callers ask CanExecute before each run.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// True when there is no predicate or the predicate allows the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Runs the delegate with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
