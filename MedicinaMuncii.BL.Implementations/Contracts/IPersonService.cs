/*
 * Entity service contract for Person, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IPersonService : IEntityService<Person>
    {
    }
}
