/*
 * Provides an Entity Framework object context that exposes the model's entity sets and saves
 * changes through two interfaces. Every constructor runs Initialize, which turns off proxy
 * creation and hooks the materialization event. Each entity loaded from the store then goes
 * through HandleObjectMaterialized. If it supports change tracking, it is marked unchanged, its
 * tracking flag is put back, and it is handed to StoreReferenceKeyValues. The entity-set
 * properties create their sets on first use and cache them. The explicit interface members forward
 * to the base ObjectContext methods.
 */
namespace MedicinaMuncii.DAL.Implementation.EF
{
    using System.Data.Objects;
    using MedicinaMuncii.Entities;
    using MedicinaMuncii.DAL.Contracts;
    
    public class MedicinaMunciiEntities : ObjectContext, IUnitOfWork, IObjectContext
    {
        #region Instance members
    
        /// <summary>
        /// The "name=" form makes Entity Framework read the named connection string from the
        /// application configuration.
        /// </summary>
        public const string ConnectionString = "name=MedicinaMunciiEntities";
        public const string ContainerName = "MedicinaMunciiEntities";
    
        public MedicinaMunciiEntities()
            : base(ConnectionString, ContainerName)
        {
            // All three constructors call this, so entities load the same way whichever
            // constructor is used.
            Initialize();
        }
    
        public MedicinaMunciiEntities(string connectionString)
            : base(connectionString, ContainerName)
        {
            Initialize();
        }
    
        public MedicinaMunciiEntities(System.Data.EntityClient.EntityConnection connection)
            : base(connection, ContainerName)
        {
            Initialize();
        }
    
        /// <summary>
        /// Disables proxy creation and subscribes to object materialization.
        /// </summary>
        private void Initialize()
        {
            // With proxy creation off, queries return instances of the declared entity classes
            // rather than runtime-generated subclasses.
            ContextOptions.ProxyCreationEnabled = false;
            ObjectMaterialized += HandleObjectMaterialized;
        }
    
        /// <summary>
        /// Marks materialized entities as unchanged and stores their reference key values.
        /// </summary>
        private void HandleObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            var entity = e.Entity as IObjectWithChangeTracker;
            if (entity != null)
            {
                // The flag is saved so that the finally block can restore it, leaving the entity's
                // tracking setting as it was even if MarkAsUnchanged throws.
                var trackingEnabled = entity.ChangeTracker.ChangeTrackingEnabled;
                try
                {
                    entity.MarkAsUnchanged();
                }
                finally
                {
                    entity.ChangeTracker.ChangeTrackingEnabled = trackingEnabled;
                }
                // This runs only for entities that implement IObjectWithChangeTracker; other
                // materialized objects are left untouched.
                this.StoreReferenceKeyValues(entity);
            }
        }
    
        #endregion
        #region ObjectSet Properties
    
        private IObjectSet<Address> _addresses;
        public IObjectSet<Address> Addresses
        {
            // On first access this creates the set for the "Addresses" entity set and stores it in
            // the field; later accesses return that same instance. The same pattern holds for
            // every property below, and each string must match an entity set name in the
            // container.
            get { return _addresses  ?? (_addresses = CreateObjectSet<Address>("Addresses")); }
        }
    
        private IObjectSet<Company> _companies;
        public IObjectSet<Company> Companies
        {
            get { return _companies  ?? (_companies = CreateObjectSet<Company>("Companies")); }
        }
    
        private IObjectSet<Employee> _employees;
        public IObjectSet<Employee> Employees
        {
            get { return _employees  ?? (_employees = CreateObjectSet<Employee>("Employees")); }
        }
    
        private IObjectSet<Examination> _examinations;
        public IObjectSet<Examination> Examinations
        {
            get { return _examinations  ?? (_examinations = CreateObjectSet<Examination>("Examinations")); }
        }
    
        private IObjectSet<ExaminationRecomandation> _examinationRecomandations;
        public IObjectSet<ExaminationRecomandation> ExaminationRecomandations
        {
            get { return _examinationRecomandations  ?? (_examinationRecomandations = CreateObjectSet<ExaminationRecomandation>("ExaminationRecomandations")); }
        }
    
        private IObjectSet<ExaminationType> _examinationTypes;
        public IObjectSet<ExaminationType> ExaminationTypes
        {
            get { return _examinationTypes  ?? (_examinationTypes = CreateObjectSet<ExaminationType>("ExaminationTypes")); }
        }
    
        private IObjectSet<MedicalAdvice> _medicalAdvices;
        public IObjectSet<MedicalAdvice> MedicalAdvices
        {
            get { return _medicalAdvices  ?? (_medicalAdvices = CreateObjectSet<MedicalAdvice>("MedicalAdvices")); }
        }
    
        private IObjectSet<Person> _persons;
        public IObjectSet<Person> Persons
        {
            get { return _persons  ?? (_persons = CreateObjectSet<Person>("Persons")); }
        }
    
        private IObjectSet<Recomandation> _recomandations;
        public IObjectSet<Recomandation> Recomandations
        {
            get { return _recomandations  ?? (_recomandations = CreateObjectSet<Recomandation>("Recomandations")); }
        }
    
        private IObjectSet<CompanyInsult> _companyInsults;
        public IObjectSet<CompanyInsult> CompanyInsults
        {
            get { return _companyInsults  ?? (_companyInsults = CreateObjectSet<CompanyInsult>("CompanyInsults")); }
        }
    
        private IObjectSet<Insult> _insults;
        public IObjectSet<Insult> Insults
        {
            get { return _insults  ?? (_insults = CreateObjectSet<Insult>("Insults")); }
        }

        /// <summary>
        /// Forwards to ObjectContext.SaveChanges, which returns the number of objects written to
        /// the store.
        /// </summary>
        int IUnitOfWork.SaveChanges()
        {
            return base.SaveChanges();
        }

        /// <summary>
        /// The parameterless base overload infers the entity set from TEntity. Its result is not
        /// stored in the cached fields above.
        /// </summary>
        ObjectSet<TEntity> IObjectContext.CreateObjectSet<TEntity>()
        {
            return base.CreateObjectSet<TEntity>();
        }

        /// <summary>
        /// Reaches the same base save as IUnitOfWork.SaveChanges, so both interfaces commit the
        /// same pending changes.
        /// </summary>
        int IObjectContext.SaveChanges()
        {
            return base.SaveChanges();
        }
    
        #endregion
    }
}
