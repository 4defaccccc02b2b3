/*
 * Declares building a CSV file from text for a named customer.
 */
using System.Threading.Tasks;

namespace OBVATO.Services
{
    public interface ICSV
    {
        Task<Java.IO.File> GenerateCSV(string text, string customer_name);
    }
}
