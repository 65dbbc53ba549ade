/*
 * Entity service contract for ExaminationType, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IExaminationTypeService : IEntityService<ExaminationType>
    {
    }
}
