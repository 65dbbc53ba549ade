/*
 * Minimal unit-of-work contract exposing a single SaveChanges call returning an int.
 */
namespace MedicinaMuncii.DAL.Contracts
{
    public interface IUnitOfWork
    {
        int SaveChanges();
    }
}
