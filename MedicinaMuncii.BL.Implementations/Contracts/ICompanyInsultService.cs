/*
 * Entity service contract for CompanyInsult, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface ICompanyInsultService : IEntityService<CompanyInsult>
    {
    }
}
