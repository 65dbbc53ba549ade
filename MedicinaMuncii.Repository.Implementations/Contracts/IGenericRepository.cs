/*
 * Common repository contract that each entity interface extends. T must expose a change tracker.
 * The string arrays name related data to include, predicates are Expression trees rather than
 * delegates, and UnitOfWork exposes the IUnitOfWork the repository uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.Repository.Contracts
{
    public interface IGenericRepository<T> where T : IObjectWithChangeTracker
    {
        IUnitOfWork UnitOfWork { get; }

        IQueryable<T> GetQuery(params string[] includes);

        IEnumerable<T> GetAll(params string[] includes);

        IEnumerable<T> Find(Expression<Func<T, bool>> where, params string[] includes);

        T Single(Expression<Func<T, bool>> where, params string[] includes);

        void Add(T entity);

        void Update(T entity);

        void Save(T entity);

        void Delete(T entity);

        void Delete(Expression<Func<T, bool>> where);
    }
}
