/*
 * Gives CompanyInsult entities the shared generic query and persistence operations, using a
 * repository resolved through IoCWorker when the service is constructed.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class CompanyInsultService : EntityService<CompanyInsult>, ICompanyInsultService
    {
        private ICompanyInsultRepository companyInsultRepository;

        public CompanyInsultService()
        {
            companyInsultRepository = IoCWorker.Resolve<ICompanyInsultRepository>();

            // The base class methods read this field.
            _repository = companyInsultRepository;
        }
    }
}
