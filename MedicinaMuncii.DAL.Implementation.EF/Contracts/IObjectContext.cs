/*
 * Unit of work that also creates typed object sets, with SaveChanges redeclared using new.
 */
using System.Data.Objects;

namespace MedicinaMuncii.DAL.Contracts
{
    public interface IObjectContext : IUnitOfWork
    {
        ObjectSet<TEntity> CreateObjectSet<TEntity>() where TEntity : class;

        new int SaveChanges();
    }
}
