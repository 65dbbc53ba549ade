/*
 * Wraps one entity set of an Entity Framework object context with query, add, update, delete and
 * stored-procedure calls, and serves as the base of the repository classes beside it. GetQuery
 * builds every read, so Find, Single and SingleOrDefault can all eager-load related paths. Save
 * walks a self-tracking entity graph: it first takes newly added children out of their parents'
 * collections, then applies the root's tracked state to the context, marks removed children
 * deleted, and finally puts the added children back. Apart from the stored-procedure call, no
 * method here writes to the database; changes only sit in the context, which is also exposed as
 * the unit of work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MedicinaMuncii.DAL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.Repository.Contracts;

namespace MedicinaMuncii.Repository.Implementations
{
    /// <summary>
    /// T must be a class carrying a ChangeTracker, because Save and its helpers read its State and
    /// its added and removed collection entries.
    /// </summary>
    public class GenericRepository<T> : IGenericRepository<T> where T : class, IObjectWithChangeTracker
    {
        /// <summary>
        /// Created once per repository from the context; every query and state change below goes
        /// through this set or its Context.
        /// </summary>
        protected ObjectSet<T> _objectSet;

        private IUnitOfWork _unitOfWork;

        public IUnitOfWork UnitOfWork
        {
            get { return _unitOfWork; }
        }

        protected GenericRepository(IObjectContext objectContext)
        {
            // The same context object serves as the unit of work, so repositories built on one
            // context share one set of pending changes.
            _unitOfWork = objectContext;
            _objectSet = objectContext.CreateObjectSet<T>();
        }

        /// <summary>
        /// Starts from the whole set and chains one Include per path, e.g. ("Address",
        /// "Employees.Person") loads both paths; a null array adds none. Nothing runs until the
        /// query is enumerated.
        /// </summary>
        public IQueryable<T> GetQuery(params string[] includes)
        {
            ObjectQuery<T> query = _objectSet;
            if (includes != null)
                foreach (var relatedObject in includes)
                    query = query.Include(relatedObject);
            return query;
        }

        /// <summary>
        /// Returns the deferred query itself, so each enumeration goes back to the database.
        /// </summary>
        public IEnumerable<T> GetAll(params string[] includes)
        {
            return GetQuery(includes);
        }

        public IEnumerable<T> Find(Expression<Func<T, bool>> where, params string[] includes)
        {
            return GetQuery(includes).Where(where);
        }

        /// <summary>
        /// Throws if no entity or more than one matches; SingleOrDefault below returns null when
        /// none match but still throws on more than one.
        /// </summary>
        public T Single(Expression<Func<T, bool>> where, params string[] includes)
        {
            return GetQuery(includes).Single(where);
        }

        public T SingleOrDefault(Expression<Func<T, bool>> where, params string[] includes)
        {
            return GetQuery(includes).SingleOrDefault(where);
        }

        public void Add(T entity)
        {
            _objectSet.AddObject(entity);
        }

        /// <summary>
        /// Attaching first makes the context track a detached entity; marking it Modified then
        /// counts all its scalar properties as changed, not only the edited ones.
        /// </summary>
        public void Update(T entity)
        {
            _objectSet.Attach(entity);
            _objectSet.Context.ObjectStateManager.ChangeObjectState(entity, EntityState.Modified);
        }

        /// <summary>
        /// Attach and then mark Deleted, so the entity need not have been loaded through this
        /// context.
        /// </summary>
        public void Delete(T entity)
        {
            _objectSet.Attach(entity);
            _objectSet.Context.ObjectStateManager.ChangeObjectState(entity, EntityState.Deleted);
        }

        /// <summary>
        /// Loads the single match without includes and throws unless exactly one row matches; the
        /// deletion is only marked in the context.
        /// </summary>
        public void Delete(Expression<Func<T, bool>> where)
        {
            var entity = _objectSet.Single(where);
            _objectSet.DeleteObject(entity);
        }

        /// <summary>
        /// Applies the entity's own ChangeTracker.State to the context. Children newly added to its
        /// collections are taken out while the entity is attached, so they are not attached as
        /// unchanged, and put back afterwards to be inserted; children removed are deleted.
        /// </summary>
        public void Save(T entity)
        {
            // Keyed by collection property name; each list holds the children taken out and the
            // parent each must go back to.
            var addingEntities = new Dictionary<string, List<ParentChildEntityPair>>();
            DetachAddingEntities(entity, addingEntities);

            switch (entity.ChangeTracker.State)
            {
                case ObjectState.Added:
                    Add(entity);
                    break;
                case ObjectState.Modified:
                    Update(entity);
                    break;
                case ObjectState.Deleted:
                    Delete(entity);
                    break;
                // Unchanged or any other state is attached as it is, so the root is tracked before
                // removed children are attached.
                default:
                    _objectSet.Attach(entity);
                    break;
            }

            // Runs after the root is in the context and before the added children are returned to
            // their collections.
            RemoveDeletingEntities(entity);

            foreach (var item in addingEntities)
            {
                foreach (var data in item.Value)
                {
                    // The collection type is known only at run time, so its public Add method is
                    // found and called by reflection on the parent stored in the pair.
                    var collection = data.ParentEntity.GetType().GetProperty(item.Key).GetValue(data.ParentEntity, null);
                    collection.GetType().InvokeMember("Add", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,
                              collection, new object[] { data.ChildEntity });
                }
            }
        }


        /// <summary>
        /// Each dictionary entry becomes a named ObjectParameter; a null dictionary sends none.
        /// Returns ExecuteFunction's result, the number of rows affected, and runs at once instead
        /// of waiting for the unit of work.
        /// </summary>
        public int ExecuteStoredProcedure(string storedProcedureName, Dictionary<string, object> parameters)
        {
            IList<ObjectParameter> objectParameters = new List<ObjectParameter>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    objectParameters.Add(new ObjectParameter(parameter.Key, parameter.Value));
                }
            }

            return _objectSet.Context.ExecuteFunction(
                  storedProcedureName,
                  // procedure name  
                  objectParameters.ToArray()); // parameters  
        }

        /// <summary>
        /// Remembers which parent a child was taken from, so Save can put it back into that
        /// parent's collection.
        /// </summary>
        public class ParentChildEntityPair
        {
            private IObjectWithChangeTracker _parentEntity;
            private IObjectWithChangeTracker _childEntity;

            public ParentChildEntityPair(IObjectWithChangeTracker parent, IObjectWithChangeTracker child)
            {
                ParentEntity = parent;
                ChildEntity = child;
            }

            public IObjectWithChangeTracker ParentEntity
            {
                get { return _parentEntity; }
                set { _parentEntity = value; }
            }

            public IObjectWithChangeTracker ChildEntity
            {
                get { return _childEntity; }
                set { _childEntity = value; }
            }
        }

        /// <summary>
        /// Recursive: only Added or Modified entities are visited, and each records its added
        /// children in the shared dictionary before its remaining children are walked.
        /// </summary>
        private void DetachAddingEntities(IObjectWithChangeTracker entity,
            Dictionary<string, List<ParentChildEntityPair>> addingEntities)
        {
            if (entity.ChangeTracker.State == ObjectState.Added
                || entity.ChangeTracker.State == ObjectState.Modified)
            {
                if (entity.ChangeTracker.ObjectsAddedToCollectionProperties.Count != 0)
                {
                    // Update the entities added in the object tracker, excluding crearing them
                    foreach (var objectState in entity.ChangeTracker.ObjectsAddedToCollectionProperties)
                    {
                        // Several entities can have a collection with the same name, so their
                        // pairs share one list.
                        if (!addingEntities.ContainsKey(objectState.Key))
                        {
                            addingEntities.Add(objectState.Key, new List<ParentChildEntityPair>());
                        }

                        foreach (var o in objectState.Value)
                        {
                            addingEntities[objectState.Key]
                                .Add(new ParentChildEntityPair(
                                    entity, o as IObjectWithChangeTracker));
                        }
                    }

                    // Goes over every pair gathered so far, including pairs from entities visited
                    // earlier, and removes each child from this entity's collection of that name.
                    foreach (var item in addingEntities)
                    {
                        foreach (var data in item.Value)
                        {
                            var collectionProperty = entity.GetType().GetProperty(item.Key);
                            // some properties can be a reference rather than collection of references, so in this case, this is null
                            if (collectionProperty != null)
                            {
                                var collection = collectionProperty.GetValue(entity, null);
                                if (collection != null)
                                {
                                    collection.GetType().InvokeMember("Remove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,
                                              collection, new object[] { data.ChildEntity });
                                }
                            }
                        }
                    }
                }

                // Collection navigation properties are recognised by their generic type name,
                // TrackableCollection<T>.
                var navigationProperties = entity.GetType().GetProperties().Where(p => p.PropertyType.Name == "TrackableCollection`1");
                foreach (var property in navigationProperties)
                {
                    var collection = entity.GetType().GetProperty(property.Name).GetValue(entity, null) as IEnumerable;
                    // Children taken out above are no longer in the collection, so only the
                    // remaining Added or Modified ones are walked.
                    foreach (var childEntity in collection)
                    {
                        var child = childEntity as IObjectWithChangeTracker;

                        if (child.ChangeTracker.State == ObjectState.Added
                            || child.ChangeTracker.State == ObjectState.Modified)
                        {
                            DetachAddingEntities(child, addingEntities);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same Added or Modified part of the graph as DetachAddingEntities and marks
        /// each child removed from a collection as deleted in the context.
        /// </summary>
        private void RemoveDeletingEntities(IObjectWithChangeTracker entity)
        {
            if (entity.ChangeTracker.State == ObjectState.Added
                 || entity.ChangeTracker.State == ObjectState.Modified)
            {
                // Update the entities removed in the object tracker
                var objectStates = entity.ChangeTracker.ObjectsRemovedFromCollectionProperties.ToList();
                for (int j = objectStates.Count - 1; j >= 0; j--)
                {
                    for (int i = objectStates[j].Value.Count - 1; i >= 0; i--)
                    {
                        var data = objectStates[j].Value[i];
                        // Each entry's Key is passed to AttachTo as the entity set name; the child
                        // is attached first so its state can then be changed to Deleted.
                        _objectSet.Context.AttachTo(objectStates[j].Key, data);
                        _objectSet.Context.ObjectStateManager.ChangeObjectState(data, System.Data.EntityState.Deleted);
                    }
                }

                // Same for child entities
                var navigationProperties = entity.GetType().GetProperties().Where(p => p.PropertyType.Name == "TrackableCollection`1");
                foreach (var property in navigationProperties)
                {
                    var collection = entity.GetType().GetProperty(property.Name).GetValue(entity, null) as IEnumerable;
                    foreach (var childEntity in collection)
                    {
                        var child = childEntity as IObjectWithChangeTracker;

                        if (child.ChangeTracker.State == ObjectState.Added
                            || child.ChangeTracker.State == ObjectState.Modified)
                        {
                            RemoveDeletingEntities(child);
                        }
                    }
                }
            }
        }
    }
}
