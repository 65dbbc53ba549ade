/*
 * Entity service contract for Address, adding nothing to IEntityService.
 */
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IAddressService : IEntityService<Address>
    {
    }
}
