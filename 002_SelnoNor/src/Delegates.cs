using System;

namespace SelnoNor
{
    /// <summary>
    /// Delegate for determining command state without method parameters.
    /// </summary>
    public delegate bool CanExecuteDeterminatingMethod();

    /// <summary>
    /// A delegate with parameter for determining command state.
    /// </summary>
    public delegate bool CanExecuteDeterminatingMethodWithParam(object param);

    /// <summary>
    /// A delegate with parameter for command execution.
    /// </summary>
    public delegate void ToExecuteWithParam(object param);
}
