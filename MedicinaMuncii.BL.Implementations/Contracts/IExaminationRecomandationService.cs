/*
 * Entity service contract for ExaminationRecomandation, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IExaminationRecomandationService : IEntityService<ExaminationRecomandation>
    {
    }
}
