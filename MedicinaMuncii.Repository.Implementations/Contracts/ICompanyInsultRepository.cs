/*
 * CompanyInsult repository contract; only the generic members, typed to CompanyInsult.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface ICompanyInsultRepository : IGenericRepository<CompanyInsult>
    {
    }
}
