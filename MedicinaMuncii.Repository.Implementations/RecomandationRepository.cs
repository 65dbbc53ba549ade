/*
 * Repository for Recomandation entities; all querying and saving comes from GenericRepository, and
 * its constructor only passes the object context through.
 */
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.Repository.Contracts;

namespace MedicinaMuncii.Repository.Implementations
{
    public class RecomandationRepository : GenericRepository<Recomandation>, IRecomandationRepository
    {
        public RecomandationRepository(IObjectContext objectContext) : base(objectContext) { }
    }
}
