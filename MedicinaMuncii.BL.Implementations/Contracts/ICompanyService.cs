/*
 * Entity service contract for Company, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface ICompanyService : IEntityService<Company>
    {
    }
}
