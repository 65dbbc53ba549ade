/*
 * Address repository contract, adding nothing to the generic repository members.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IAddressRepository : IGenericRepository<Address>
    {
    }
}
