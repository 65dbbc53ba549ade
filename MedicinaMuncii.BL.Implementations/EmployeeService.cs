/*
 * Employee service that adds one operation to the generic ones: picking the next employee number
 * within a company.
 */
using System.Linq;

using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class EmployeeService : EntityService<Employee>, IEmployeeService
    {
        private IEmployeeRepository employeeRepository;

        public EmployeeService()
        {
            employeeRepository = IoCWorker.Resolve<IEmployeeRepository>();

            _repository = employeeRepository;
        }

        public int GetNextAvailableNumber(int companyID)
        {
            // Max over a company with no numbered employees yields null, so 0 is used; existing
            // numbers 3 and 7 give 8, and none gives 1.
            int max = employeeRepository.GetQuery().Where(e => e.CompanyID == companyID).Max(e => e.Number) ?? 0;

            return max + 1;
        }
    }
}
