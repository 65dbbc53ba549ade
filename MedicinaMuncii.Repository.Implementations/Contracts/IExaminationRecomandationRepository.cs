/*
 * ExaminationRecomandation repository contract; generic members only, with no additions.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IExaminationRecomandationRepository : IGenericRepository<ExaminationRecomandation>
    {
    }
}
