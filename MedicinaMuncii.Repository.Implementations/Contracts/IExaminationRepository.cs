/*
 * Examination repository contract, exposing just the generic repository members.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IExaminationRepository : IGenericRepository<Examination>
    {
    }
}
