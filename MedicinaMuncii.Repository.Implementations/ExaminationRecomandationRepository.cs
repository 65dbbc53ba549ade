/*
 * Repository for ExaminationRecomandation entities; every query, add, update, delete and save
 * comes from GenericRepository, and its constructor only forwards the object context to the base.
 */
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.Repository.Contracts;

namespace MedicinaMuncii.Repository.Implementations
{
    public class ExaminationRecomandationRepository : GenericRepository<ExaminationRecomandation>,
                                               IExaminationRecomandationRepository
    {
        public ExaminationRecomandationRepository(IObjectContext objectContext)
            : base(objectContext)
        {
        }
    }
}
