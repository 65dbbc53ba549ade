/*
 * Recomandation repository contract; only the generic repository operations apply.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IRecomandationRepository : IGenericRepository<Recomandation>
    {
    }
}
