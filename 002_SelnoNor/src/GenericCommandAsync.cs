using System;
using System.Threading.Tasks;

namespace SelnoNor
{
    /// <summary>
    /// Command that starts an asynchronous method and awaits it, so its exceptions reach the
    /// dispatcher as those of any event handler do.
    /// </summary>
    public class GenericCommandAsync : GenericCommand
    {
        /// <summary>
        /// The command parameter is handed on, for example as SelectFileAsync's preselected path.
        /// </summary>
        public GenericCommandAsync(Func<object, Task> execute)
            : base(async param => await execute(param))
        {
        }

        public GenericCommandAsync(Func<Task> execute, CanExecuteDeterminatingMethod canExecute)
            : base(async param => await execute(), canExecute)
        {
        }
    }
}
