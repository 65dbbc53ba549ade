/*
 * Entity service contract for Examination, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IExaminationService : IEntityService<Examination>
    {
    }
}
