/*
 * Drives the running site over HTTP through the shared SiteFixture, checking lists, create, edit
 * and delete forms, validation and error logging. The asserts show the helpers' contracts: Post
 * returns the redirect target or the page, and Sql returns rows joined by a newline and columns by
 * "|". Id finds a row's ID by table and name, and Log holds the site's log text. All tests share
 * one site and one database, so each test creates its own names.
 */
using System;
using System.Net;
using Xunit;

namespace MedicinaMuncii.Tests
{
    // The jobs of the lists, through the site started as the README does.
    [Collection("Site")]
    public class SiteTests
    {
        private readonly SiteFixture site;

        /// <summary>
        /// xUnit passes in the collection fixture, so one site instance serves every test in the
        /// "Site" collection.
        /// </summary>
        public SiteTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void StartPageShowsTheMasterPageWithTheMenu()
        {
            string page = site.Get("/");
            Assert.Contains("<title>Fisa de aptitudine - Listare - Medicina Muncii</title>", page);
            foreach (var link in new[] { "/Company/Index\">Societati", "/Employee/Index\">Lucratori", "/Examination/Index\">Examinari", "/ExaminationType/Index\">Tipuri examinari",
                "/Insult/Index\">Injurii specifice", "/MedicalAdvice/Index\">Avize medicale", "/Recomandation/Index\">Recomandari medicale" })
            {
                Assert.Contains(link, page);
            }
            // An unknown controller answers 404 rather than an error page.
            Assert.Equal(HttpStatusCode.NotFound, site.Status("/Nothing/Index"));
        }

        [Theory]
        [InlineData("ExaminationType", "ExaminationTypes")]
        [InlineData("Insult", "Insults")]
        [InlineData("MedicalAdvice", "MedicalAdvices")]
        [InlineData("Recomandation", "Recomandations")]
        public void LookupItemIsCreatedRenamedAndDeleted(string controller, string table)
        {
            // A successful create redirects to the list, and Post returns that location.
            Assert.Equal("/" + controller + "/Index", site.Post("/" + controller + "/Create", "Name=Audiometrie"));
            Assert.Contains("<td>Audiometrie</td>", site.Get("/" + controller + "/Index"));
            // The table name is the plural given by the theory row, and the row is found by the
            // name just posted.
            int id = site.Id(table, "Audiometrie");

            Assert.Contains("value=\"Audiometrie\"", site.Get("/" + controller + "/Edit/" + id));
            site.Post("/" + controller + "/Edit/" + id, "Name=Audiometrie tonala");
            Assert.Contains("<td>Audiometrie tonala</td>", site.Get("/" + controller + "/Index"));

            site.Delete(controller, id);
            // Runs under the same name in every theory row, because each run deletes its item
            // before ending.
            Assert.DoesNotContain("Audiometrie", site.Get("/" + controller + "/Index"));
        }

        [Fact]
        public void FailedSaveShowsTheFormAgainAndErrorsAreLogged()
        {
            // Only the part of the log appended after this length is checked for the new errors.
            int logged = site.Log.Length;
            // An empty name fails to save: the create form comes back with its heading and input,
            // and no row with an empty or null name is stored.
            string page = site.Post("/Insult/Create", "Name=");
            Assert.Contains("<h2>Creare injurie</h2>", page);
            Assert.Contains("name=\"Name\"", page);
            Assert.Equal("0", site.Sql("select count(*) from Insults where Name is null or Name = ''"));

            // An insult still used by a company: the foreign key refuses the delete and the request ends in Application_Error.
            site.Post("/Insult/Create", "Name=Vibratii");
            int id = site.Id("Insults", "Vibratii");
            // Each checkbox posts a "true" and a "false" value when checked, and only "false" when
            // not, as MVC's check box with its hidden field does.
            site.Post("/Company/Create", "Name=Gama", "address.City=Arad", "Insult" + id + "=true", "Insult" + id + "=false");
            // The delete fails, so the Delete helper's own assertion throws. Only that failure is
            // expected here.
            Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => site.Delete("Insult", id));
            string log = site.Log;
            // The startup line is searched for in the whole log, but the two errors only in the
            // new part.
            Assert.Contains("INFO  MedicinaMuncii.UI.Mvc.MvcApplication - Application started.", log);
            Assert.Contains("ERROR MedicinaMuncii.UI.Mvc.Controllers.BaseController - ", log.Substring(logged));
            Assert.Contains("ERROR MedicinaMuncii.UI.Mvc.MvcApplication - ", log.Substring(logged));
        }

        [Fact]
        public void CompanyIsCreatedEditedAndDeleted()
        {
            site.Post("/Insult/Create", "Name=Zgomot");
            site.Post("/Insult/Create", "Name=Pulberi");
            int noise = site.Id("Insults", "Zgomot"), dust = site.Id("Insults", "Pulberi");

            // An empty address.ID makes a new address, and both insults are checked.
            site.Post("/Company/Create", "Name=Mobila SA", "address.ID=", "address.Street=Lunga", "address.Number=5", "address.City=Brasov",
                "Insult" + noise + "=true", "Insult" + noise + "=false", "Insult" + dust + "=true", "Insult" + dust + "=false");
            int id = site.Id("Companies", "Mobila SA");
            // The list shows the address as street, "Nr.:", number and city, with two spaces
            // before the city.
            Assert.Contains("Lunga Nr.: 5,  Brasov", site.Get("/Company/Index"));
            // Rows ordered by ID follow the order of the posted checkboxes: noise, then dust.
            Assert.Equal(noise + "\n" + dust, site.Sql("select InsultID from CompanyInsults where CompanyID = @p0 order by ID", id));

            string addressId = site.Sql("select AddressID from Companies where ID = @p0", id);
            // The edit form keeps the address ID in a hidden field, so posting it back updates
            // that address rather than adding another.
            Assert.Contains("name=\"address.ID\" type=\"hidden\" value=\"" + addressId + "\"", site.Get("/Company/Edit/" + id));
            // Noise is now unchecked and dust stays checked, so only dust's row remains.
            site.Post("/Company/Edit/" + id, "Name=Mobila SA", "address.ID=" + addressId, "address.Street=Scurta", "address.Number=9", "address.City=Sibiu",
                "Insult" + noise + "=false", "Insult" + dust + "=true", "Insult" + dust + "=false");
            Assert.Contains("Scurta Nr.: 9,  Sibiu", site.Get("/Company/Index"));
            Assert.Equal(dust.ToString(), site.Sql("select InsultID from CompanyInsults where CompanyID = @p0", id));

            // Only the list's delete button deletes: a link (GET) or a post without its token does not.
            Assert.Equal(HttpStatusCode.NotFound, site.Status("/Company/Delete/" + id));
            Assert.ThrowsAny<Xunit.Sdk.XunitException>(() => site.Post("/Company/Delete/" + id));
            // Neither refused attempt removed the company.
            Assert.Contains("Mobila SA", site.Get("/Company/Index"));
            // A new visitor's first list page: the button of a row that is not the last deletes too.
            site.Post("/Company/Create", "Name=Lemn SRL", "address.City=Sibiu");
            // Lemn SRL is added first, so Mobila SA is no longer the last row on the list.
            site.Delete("Company", id, newVisitor: true);
            Assert.DoesNotContain("Mobila SA", site.Get("/Company/Index"));
            site.Delete("Company", site.Id("Companies", "Lemn SRL"));
            Assert.DoesNotContain("Lemn SRL", site.Get("/Company/Index"));
            // Deleting the company also removed its CompanyInsults rows.
            Assert.Equal("0", site.Sql("select count(*) from CompanyInsults where CompanyID = @p0", id));
        }

        [Fact]
        public void EmployeesAreNumberedWithinTheirCompanyEditedAndDeleted()
        {
            site.Post("/Company/Create", "Name=Alfa", "address.City=Cluj");
            site.Post("/Company/Create", "Name=Beta", "address.City=Iasi");
            int alfa = site.Id("Companies", "Alfa"), beta = site.Id("Companies", "Beta");
            foreach (var employee in new[] { alfa + "|Pop", alfa + "|Ene", beta + "|Stan" })
            {
                var fields = employee.Split('|');
                // An empty Number lets the site number the employee within its company.
                site.Post("/Employee/Create", "CompanyID=" + fields[0], "Number=", "person.LastName=" + fields[1], "person.FirstName=Ana", "person.address.City=Cluj");
            }
            // Numbering restarts per company: the two Alfa employees get 1 and 2, and the Beta one
            // gets 1.
            Assert.Equal("Pop|1\nEne|2\nStan|1", site.Sql("select p.LastName, e.Number from Employees e join Persons p on p.ID = e.PersonID where e.CompanyID in (@p0, @p1) order by e.ID", alfa, beta));

            // The single row comes back as "ID|PersonID|AddressID", so the split gives those three
            // IDs in that order.
            string[] ids = site.Sql("select e.ID, e.PersonID, p.AddressID from Employees e join Persons p on p.ID = e.PersonID where p.LastName = 'Ene'").Split('|');
            // Posting the person and address IDs makes the edit update the existing rows, which
            // the City check then confirms.
            site.Post("/Employee/Edit/" + ids[0], "CompanyID=" + alfa, "Number=2", "person.ID=" + ids[1], "person.LastName=Enescu", "person.FirstName=Maria",
                "person.address.ID=" + ids[2], "person.address.City=Arad");
            Assert.Contains("<td>Enescu Maria</td>", site.Get("/Employee/Index"));
            Assert.Equal("Arad", site.Sql("select City from Addresses where ID = @p0", ids[2]));

            // A failed save (the company is gone) shows the form again with the companies to pick from.
            Assert.Contains("<option value=\"" + alfa + "\">Alfa</option>", site.Post("/Employee/Edit/" + ids[0], "CompanyID=0", "Number=2", "person.ID=" + ids[1],
                "person.LastName=Enescu", "person.FirstName=Maria", "person.address.ID=" + ids[2], "person.address.City=Arad"));

            site.Delete("Employee", ids[0]);
            Assert.DoesNotContain("Enescu", site.Get("/Employee/Index"));
        }

        [Fact]
        public void ExaminationIsCreatedWithRecomandationsEditedAndDeleted()
        {
            // Prepare's returned IDs are the only data used here; the list names below end in the
            // company name passed to it.
            var ids = AptitudeFormTests.Prepare(site, "Gama", 1);
            int glasses = ids.Recomandations[0], earplugs = ids.Recomandations[1];

            // Both recommendations are checked.
            site.Post("/Examination/Create", "EmployeeID=" + ids.Employees[0], "Date=2026-03-02", "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice,
                "Doctor=Dr. Vlad", "Recomandation" + glasses + "=true", "Recomandation" + glasses + "=false", "Recomandation" + earplugs + "=true", "Recomandation" + earplugs + "=false");
            // The examination just created has the highest ID.
            string id = site.Sql("select max(ID) from Examinations");
            string list = site.Get("/Examination/Index");
            // The list shows the date with the month in Romanian words, and the type and advice
            // names followed by the company name.
            Assert.Contains("<td>2 martie 2026</td>", list);
            Assert.Contains("<td>Periodic Gama</td>", list);
            Assert.Contains("<td>Apt Gama</td>", list);
            Assert.Equal(glasses + "\n" + earplugs, site.Sql("select RecomandationID from ExaminationRecomandations where ExaminationID = @p0 order by ID", id));

            // Glasses is left unchecked and earplugs stays checked, so one link row remains.
            site.Post("/Examination/Edit/" + id, "EmployeeID=" + ids.Employees[0], "Date=2026-03-02", "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice,
                "Recomandation" + glasses + "=false", "Recomandation" + earplugs + "=true", "Recomandation" + earplugs + "=false");
            Assert.Equal(earplugs.ToString(), site.Sql("select RecomandationID from ExaminationRecomandations where ExaminationID = @p0", id));

            // Failed saves (no employee) show the forms again with their lists to pick from.
            string employee = "<option value=\"" + ids.Employees[0] + "\">", type = "\">Periodic Gama</option>";
            string page = site.Post("/Examination/Create", "EmployeeID=0", "Date=2026-03-02", "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice);
            Assert.Contains(employee, page);
            Assert.Contains(type, page);
            page = site.Post("/Examination/Edit/" + id, "EmployeeID=0", "Date=2026-03-02", "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice);
            Assert.Contains(employee, page);
            Assert.Contains(type, page);

            site.Delete("Examination", id);
            // Both counts come back as "0|0": deleting the examination also removed its
            // recommendation rows.
            Assert.Equal("0|0", site.Sql("select (select count(*) from Examinations where ID = @p0), (select count(*) from ExaminationRecomandations where ExaminationID = @p0)", id));
        }
    }
}
