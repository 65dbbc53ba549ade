/*
 * Generic data-access contract that every entity service here extends, limited to change-tracked
 * entities. GetByID and one Delete overload take a predicate instead of a key, and reads accept
 * string include paths.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Contracts
{
    public interface IEntityService<T> where T : IObjectWithChangeTracker
    {
        T GetByID(Expression<Func<T, bool>> idSelector, params string[] includes);

        IList<T> GetAll(params string[] includes);

        void Add(T entity);

        void Update(T entity);

        void Save(T entity);

        IList<T> Find(Expression<Func<T, bool>> where);

        void Delete(T entity);

        void Delete(Expression<Func<T, bool>> idSelector);
    }
}
