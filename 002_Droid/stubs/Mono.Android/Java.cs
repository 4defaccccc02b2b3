// Stand-in for Mono.Android's Java.IO.File and Java.Lang.Exception: a file is its path on this
// machine.
namespace Java.IO
{
    public class File
    {
        public static readonly string Separator = "/";

        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public override string ToString() => path;
    }
}

namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }
}
