/*
 * Repository for CompanyInsult entities; all querying and saving comes from GenericRepository, and
 * its constructor only passes the object context through.
 */
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.Repository.Contracts;

namespace MedicinaMuncii.Repository.Implementations
{
    public class CompanyInsultRepository : GenericRepository<CompanyInsult>, ICompanyInsultRepository
    {
        public CompanyInsultRepository(IObjectContext objectContext) : base(objectContext) { }
    }
}
