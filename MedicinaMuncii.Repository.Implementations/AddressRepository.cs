/*
 * Repository for Address entities; it adds nothing to GenericRepository and only hands the object
 * context to its base constructor.
 */
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.Repository.Contracts;

namespace MedicinaMuncii.Repository.Implementations
{
    public class AddressRepository : GenericRepository<Address>, IAddressRepository
    {
        public AddressRepository(IObjectContext objectContext) : base(objectContext) { }
    }
}
