/*
 * Entity service contract for MedicalAdvice, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IMedicalAdviceService : IEntityService<MedicalAdvice>
    {
    }
}
