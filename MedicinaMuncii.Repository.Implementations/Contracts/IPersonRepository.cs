/*
 * Person repository contract: a typed generic repository with no extra members.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IPersonRepository : IGenericRepository<Person>
    {
    }
}
