/*
 * Declares logging at error and info levels. Each level takes a plain message or a format with
 * arguments, optionally together with an exception.
 */
using System;

namespace OBVATO.Services
{
    public interface ILogger
    {
        void Error(string message);
        void Error(string format, params object[] args);
        void Error(Exception ex, string message);
        void Error(Exception ex, string format, params object[] args);
        void Info(string message);
        void Info(string format, params object[] args);
        void Info(Exception ex, string message);
        void Info(Exception ex, string format, params object[] args);
    }
}
