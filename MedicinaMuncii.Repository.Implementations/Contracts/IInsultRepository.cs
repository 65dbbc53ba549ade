/*
 * Insult repository contract with only the generic repository members.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IInsultRepository : IGenericRepository<Insult>
    {
    }
}
