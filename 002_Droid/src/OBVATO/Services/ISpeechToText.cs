/*
 * Declares speech recognition whose task completes with the recognised text.
 */
using System.Threading.Tasks;

namespace OBVATO.Services
{
    public interface ISpeechToText
    {
        Task<string> SpeechToText();
    }
}
