using System;

namespace BoletoDLL.Core.Exceptions
{
    /// <summary>
    /// The error every job of the library reports to its caller.
    /// </summary>
    [Serializable]
    public class ACBrException : Exception
    {
        public ACBrException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Raises an exception of the given type when a condition holds.
    /// </summary>
    public static class Guard
    {
        public static void Against<TException>(bool condition, string message) where TException : Exception
        {
            if (condition)
                throw (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
