/*
 * Company service whose only setup is resolving the company repository and assigning it to the
 * base field that every inherited operation reads.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class CompanyService : EntityService<Company>, ICompanyService
    {
        private ICompanyRepository companyRepository;

        public CompanyService()
        {
            companyRepository = IoCWorker.Resolve<ICompanyRepository>();

            _repository = companyRepository;
        }

    }
}
