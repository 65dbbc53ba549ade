/*
 * Exposes the shared generic read, add, update, save and delete operations for Address entities,
 * backed by an address repository.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class AddressService : EntityService<Address>, IAddressService
    {
        private IAddressRepository addressRepository;

        public AddressService()
        {
            addressRepository = IoCWorker.Resolve<IAddressRepository>();

            // Every inherited base method reads this field.
            _repository = addressRepository;
        }
    }
}
