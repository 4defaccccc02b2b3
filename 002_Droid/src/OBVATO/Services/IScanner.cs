/*
 * Declares a scan whose task completes with the text that was read.
 */
using System.Threading.Tasks;

namespace OBVATO.Services
{
    public interface IScanner
    {
        Task<string> Scan();
    }
}
