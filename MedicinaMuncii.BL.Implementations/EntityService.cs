/*
 * Generic base for the entity services: a subclass constructor must assign _repository, after
 * which reads go straight to the repository and each write is followed by SaveChanges on the
 * repository's unit of work, so it is committed immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.BL.Implementations
{
    public class EntityService<T> : IEntityService<T> where T : IObjectWithChangeTracker
    {
        /// <summary>
        /// Null until a derived constructor sets it; calling any method before then throws
        /// NullReferenceException.
        /// </summary>
        protected IGenericRepository<T> _repository;

        protected EntityService(){}

        public T GetByID(Expression<Func<T, bool>> idSelector, params string[] includes)
        {
            return _repository.Single(idSelector, includes);
        }

        public IList<T> GetAll(params string[] includes)
        {
            // ToList runs the query now, so callers get a materialized list.
            return _repository.GetAll(includes).ToList();
        }

        /// <summary>
        /// Virtual, unlike the other writes, so a subclass can override adding.
        /// </summary>
        public virtual void Add(T entity)
        {
            var unitOfWork = _repository.UnitOfWork;
            _repository.Add(entity);
            
            unitOfWork.SaveChanges();
        }

        public void Update(T entity)
        {
            var unitOfWork = _repository.UnitOfWork;
            _repository.Update(entity);

            unitOfWork.SaveChanges();
        }

        public void Save(T entity)
        {
            var unitOfWork = _repository.UnitOfWork;
            _repository.Save(entity);

            unitOfWork.SaveChanges();
        }

        public IList<T> Find(Expression<Func<T, bool>> where)
        {
            return _repository.Find(where).ToList();
        }

        public void Delete(T entity)
        {
            var unitOfWork = _repository.UnitOfWork;

            _repository.Delete(entity);
            unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Looks the entity up with Single first, then deletes and commits it, so this costs a read
        /// before the write.
        /// </summary>
        public void Delete(Expression<Func<T, bool>> idSelector)
        {
            var unitOfWork = _repository.UnitOfWork;

            T entity = _repository.Single(idSelector);
            _repository.Delete(entity);
            unitOfWork.SaveChanges();
        }
    }
}
