/*
 * Exercises the business services against a real SQLite database that is built once, when the
 * class is first used. The static constructor creates the file, points DataDirectory at it and
 * keeps the test's configuration system usable. After that, every test reaches a service only
 * through NewRequest<T>, which swaps in a new HttpContext before resolving. All tests in the class
 * share that one database, so each test uses its own names, and the Single asserts on a name
 * depend on that. IDs generated on save are read back from the entities and checked in later
 * requests.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;
using Xunit;

namespace MedicinaMuncii.Tests
{
    // Services resolved through IoCWorker with the site's own Web.config, on a fresh database;
    // each NewRequest gives a new object context, as a web request does.
    public class DataLayerTests
    {
        /// <summary>
        /// Runs once, before the first test. The directory name carries a new GUID, so every run
        /// starts from an empty schema and never reuses an earlier database.
        /// </summary>
        static DataLayerTests()
        {
            string directory = Path.Combine(Path.GetTempPath(), "medicinamuncii-tests-" + Guid.NewGuid().ToString("N"));
            TestDatabase.CreateIn(directory);
            // A connection string that uses |DataDirectory| resolves against this value, so it
            // then points at the file just created.
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);

            // The first HttpContext makes Mono's System.Web install its web configuration system,
            // which cannot read a configuration outside a hosted site: the test's own is put back.
            var manager = typeof(ConfigurationManager);
            // The private configuration system must be captured before NewRequest runs. Read
            // afterwards, it would already be the web one, and the restore would put back the
            // wrong object.
            var own = manager.GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            NewRequest();
            manager.GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { own });
        }

        private static void NewRequest()
        {
            // The request has an empty file name and query string, and all response output goes to
            // TextWriter.Null. Replacing HttpContext.Current is what ends the previous request's
            // scope.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
        }

        private static T NewRequest<T>()
        {
            NewRequest();
            // Resolving only after the context switch ties the returned service to the new
            // request. Resolving first would reuse the previous request's object context.
            return IoCWorker.Resolve<T>();
        }

        private static Company NewCompany(string name)
        {
            // The Address is new, so saving the company inserts both rows. Afterwards the caller
            // reads ID and AddressID from the same objects (see the edit test).
            var company = new Company { Name = name, address = new Address { City = "Cluj" } };
            NewRequest<ICompanyService>().Save(company);
            return company;
        }

        [Fact]
        public void LookupEntityIsAddedFoundUpdatedAndDeleted()
        {
            var insult = new Insult { Name = "Zgomot" };
            // Add writes the generated key back into the entity, which is why ID > 0 can be
            // checked on the same object.
            NewRequest<IInsultService>().Add(insult);
            Assert.True(insult.ID > 0);

            // An entity loaded this way comes back Unchanged, meaning it is already tracking; the
            // second argument names the collection to include.
            var loaded = NewRequest<IInsultService>().GetByID(i => i.ID == insult.ID, "companyinsults");
            Assert.Equal(ObjectState.Unchanged, loaded.ChangeTracker.State);
            // A detached Insult carrying only the key and the new name is enough for Update,
            // without loading the row in that request.
            NewRequest<IInsultService>().Update(new Insult { ID = insult.ID, Name = "Zgomot puternic" });

            var service = NewRequest<IInsultService>();
            // Single fails if any other row's name also starts this way, so no other test may use
            // that prefix.
            Assert.Equal("Zgomot puternic", service.Find(i => i.Name.StartsWith("Zgomot p")).Single().Name);
            // Delete takes a predicate rather than an entity, and the request after it confirms
            // that no row is left.
            service.Delete(i => i.ID == insult.ID);

            Assert.Empty(NewRequest<IInsultService>().Find(i => i.ID == insult.ID));
        }

        [Fact]
        public void CompanySavedWithNewAddressThenEditedAsTheEditPageDoes()
        {
            var company = NewCompany("Alfa");
            Assert.True(company.ID > 0);
            Assert.True(company.AddressID > 0);

            // The posted company and address, as the model binder builds them.
            var posted = new Company { ID = company.ID, Name = "Alfa SRL", address = new Address { ID = company.AddressID, City = "Iasi" } };
            Address address = posted.address;
            // Assigning address in the initializer adds posted to address.companies through
            // relationship fixup. Clearing it keeps the address save from carrying the company
            // graph along.
            address.companies.Clear();
            // New entities count as Added. AcceptChanges resets the state and the recorded
            // collection changes, and marking Modified then makes Save update the existing row by
            // its ID instead of inserting one.
            address.AcceptChanges();
            address.ChangeTracker.State = ObjectState.Modified;
            // The address is saved in its own request, before the company, just as the edit page
            // does in two steps.
            NewRequest<IAddressService>().Save(address);
            posted.address = address;
            posted.AcceptChanges();
            posted.ChangeTracker.State = ObjectState.Modified;
            NewRequest<ICompanyService>().Save(posted);

            var saved = NewRequest<ICompanyService>().GetByID(c => c.ID == company.ID, "address");
            Assert.Equal("Alfa SRL", saved.Name);
            Assert.Equal("Iasi", saved.address.City);
        }

        [Fact]
        public void NextEmployeeNumberIsOneMoreThanTheHighestOfTheSameCompany()
        {
            var first = NewCompany("Beta");
            var other = NewCompany("Gama");
            var service = NewRequest<IEmployeeService>();
            // With no employees yet, the company's next number starts at 1.
            Assert.Equal(1, service.GetNextAvailableNumber(first.ID));

            // All three Adds go through one service, and so through one request's context.
            foreach (var number in new[] { 3, 7, 5 })
            {
                service.Add(new Employee { CompanyID = first.ID, Number = number, person = new Person { LastName = "Pop", address = new Address() } });
            }
            // This employee belongs to the other company, so its number 20 must not count toward
            // the first company's sequence.
            service.Add(new Employee { CompanyID = other.ID, Number = 20, person = new Person { LastName = "Ionescu", address = new Address() } });

            // The highest number of the first company is 7 (out of 3, 7 and 5), so the next one is
            // 7 + 1 = 8.
            Assert.Equal(8, NewRequest<IEmployeeService>().GetNextAvailableNumber(first.ID));
        }

        [Fact]
        public void ExaminationIsStoredWithItsNewRecomandationRows()
        {
            var company = NewCompany("Delta");
            var employee = new Employee { CompanyID = company.ID, person = new Person { LastName = "Popa", address = new Address() } };
            NewRequest<IEmployeeService>().Add(employee);
            var type = new ExaminationType { Name = "Periodic" };
            NewRequest<IExaminationTypeService>().Add(type);
            var advice = new MedicalAdvice { Name = "Apt" };
            NewRequest<IMedicalAdviceService>().Add(advice);
            NewRequest<IRecomandationService>().Add(new Recomandation { Name = "Ochelari" });

            // The recommendation is loaded, in this request, into the context that the next Add
            // uses.
            var recomandation = NewRequest<IRecomandationService>().Find(r => r.Name == "Ochelari").Single();
            var examination = new Examination { Date = DateTime.Now, EmployeeID = employee.ID, ExaminationTypeID = type.ID, MedicalAdviceID = advice.ID };
            examination.examinationrecomandations.Add(new ExaminationRecomandation { recomandation = recomandation });
            // Resolved without NewRequest, so the examination service shares the context of the
            // Find above. The link row then points at an existing recommendation instead of a new
            // one.
            IoCWorker.Resolve<IExaminationService>().Add(examination);

            var rows = NewRequest<IExaminationRecomandationService>().Find(er => er.ExaminationID == examination.ID);
            Assert.Equal(recomandation.ID, rows.Single().RecomandationID);
            // Exactly one row with this name shows that adding the examination did not insert the
            // referenced recommendation a second time.
            Assert.Single(NewRequest<IRecomandationService>().Find(r => r.Name == "Ochelari"));
        }
    }
}
