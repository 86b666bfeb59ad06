/*
 * Contract for fetching NavArea data, optionally forcing a fresh load.
 */
using System.Threading.Tasks;


namespace PiracyAttacks.Services
{
    public interface IDataStore<T>
    {
        Task<T> GetNavareaData(bool forceRefresh = false);
    }
}
