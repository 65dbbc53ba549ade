/*
 * MedicalAdvice repository contract; it inherits all members from the generic repository.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IMedicalAdviceRepository : IGenericRepository<MedicalAdvice>
    {
    }
}
