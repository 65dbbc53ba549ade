/*
 * ExaminationType repository contract; nothing beyond the generic repository interface.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IExaminationTypeRepository : IGenericRepository<ExaminationType>
    {
    }
}
