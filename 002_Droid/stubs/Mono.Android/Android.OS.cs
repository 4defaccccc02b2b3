// Stand-in for Mono.Android's Android.OS and Android.Util: storage, processes, the SDK level and
// logcat, on this machine.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IParcelable
    {
    }

    public static class Environment
    {
        /// <summary>
        /// The folder named by EXTERNAL_STORAGE, as on a device; /sdcard where it is unset.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? "/sdcard");
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// Kills the process at once, as the kernel's SIGKILL would.
        /// </summary>
        public static void KillProcess(int pid) => System.Diagnostics.Process.GetProcessById(pid).Kill();
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The device's API level; a caller of the stand-in may set it.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }

    /// <summary>
    /// Stand-in only: the main (UI) thread; it runs what is posted to it, one action after another.
    /// </summary>
    internal static class MainThread
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static readonly Thread thread = StartMainThread();

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Post(Action action) => queue.Add(action);

        private static Thread StartMainThread()
        {
            var main = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "main" };
            main.Start();
            return main;
        }
    }
}

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }

    /// <summary>
    /// Writes logcat's brief format, "E/tag: message", to standard output.
    /// </summary>
    public static class Log
    {
        public static int Error(string tag, string msg) => Write('E', tag, msg);

        public static int Error(string tag, string format, params object[] args) => Write('E', tag, string.Format(format, args));

        public static int Info(string tag, string msg) => Write('I', tag, msg);

        public static int Info(string tag, string format, params object[] args) => Write('I', tag, string.Format(format, args));

        private static int Write(char priority, string tag, string msg)
        {
            string line = priority + "/" + tag + ": " + msg;
            Console.Out.WriteLine(line);
            return line.Length;
        }
    }
}
