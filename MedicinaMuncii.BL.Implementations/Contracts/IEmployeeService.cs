/*
 * Entity service contract for Employee, plus a per-company next-number lookup.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IEmployeeService : IEntityService<Employee>
    {
        int GetNextAvailableNumber(int companyID);
    }
}
