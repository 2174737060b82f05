/*
 * Walks an exception's InnerException chain to find the deepest exception or any
 * OperationCanceledException, and forwards exceptions to the Logger.
 */
using System;

namespace LANNELIO
{
    public static class ExceptionExtensions
    {
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("exception")]
        public static Exception? GetInnerstException(this Exception exception)
        {
            Exception? returnException = exception;
            // A null input returns null, and an exception without an inner exception returns
            // itself.
            while (returnException?.InnerException != null)
                returnException = returnException.InnerException;
            return returnException;
        }

        public static bool IsOperationCanceledException(this Exception exception)
        {
            Exception? returnException = exception;
            while (returnException != null)
            {
                // The type test also matches subclasses such as TaskCanceledException, at any
                // depth including the outer exception itself.
                if (returnException is OperationCanceledException)
                    return true;

                returnException = returnException.InnerException;
            }

            return false;
        }

        /// <summary>
        /// Writes the exception to the <see cref="Logger"/>.
        /// </summary>
        public static void Log(this Exception ex, string? message = null, ELogType logType = ELogType.Error)
            => Logger.Log(ex, message, logType);
    }
}
