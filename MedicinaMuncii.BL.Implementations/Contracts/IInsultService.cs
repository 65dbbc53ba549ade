/*
 * Entity service contract for Insult, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IInsultService : IEntityService<Insult>
    {
    }
}
