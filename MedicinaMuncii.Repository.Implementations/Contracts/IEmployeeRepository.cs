/*
 * Employee repository contract, with only the generic repository operations.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IEmployeeRepository : IGenericRepository<Employee>
    {
    }
}
