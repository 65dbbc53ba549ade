/*
 * Company repository contract; it inherits every member from the generic repository.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface ICompanyRepository : IGenericRepository<Company>
    {
    }
}
