/*
 * Entity service contract for Recomandation, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IRecomandationService : IEntityService<Recomandation>
    {
    }
}
