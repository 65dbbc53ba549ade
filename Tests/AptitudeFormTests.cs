/*
 * End-to-end tests that drive the running site through form posts and check the results with SQL
 * queries and the returned HTML. Prepare builds a company, employees, an examination type, an
 * advice and two recommendations under a name unique to each test, so every test works on its own
 * rows in the shared site. CreateExaminations posts the CompanyView form with the chosen employees
 * ticked. The tests then inspect the stored examinations, the date filter and the print page.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MedicinaMuncii.Tests
{
    // The aptitude form page (ApplicationController) through the site started as the README does.
    [Collection("Site")]
    public class AptitudeFormTests
    {
        private readonly SiteFixture site;

        public AptitudeFormTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Database IDs of the rows Prepare creates; the arrays keep creation order.
        /// </summary>
        public class Ids
        {
            public int Company, Type, Advice;
            public int[] Employees, Recomandations;
        }

        // A company with its employees, and a type, an advice and two recommendations, made through the site.
        public static Ids Prepare(SiteFixture site, string name, int employees)
        {
            var ids = new Ids();
            site.Post("/Company/Create", "Name=" + name, "address.City=Cluj");
            // The company's ID is looked up by the name just posted, which is why each test passes
            // a different name.
            ids.Company = site.Id("Companies", name);
            ids.Employees = Enumerable.Range(1, employees).Select(i =>
            {
                site.Post("/Employee/Create", "CompanyID=" + ids.Company, "Number=", "person.LastName=" + name + i, "person.address.City=Cluj");
                // The employee's ID is read as the highest one. This holds only while no other
                // test inserts employees at the same time; xUnit runs the tests of one collection
                // one after another.
                return int.Parse(site.Sql("select max(ID) from Employees"));
            }).ToArray();
            site.Post("/ExaminationType/Create", "Name=Periodic " + name);
            ids.Type = site.Id("ExaminationTypes", "Periodic " + name);
            site.Post("/MedicalAdvice/Create", "Name=Apt " + name);
            ids.Advice = site.Id("MedicalAdvices", "Apt " + name);
            // The trailing spaces produce names such as "Ochelari Delta", which the print
            // assertion later matches.
            ids.Recomandations = new[] { "Ochelari ", "Antifoane " }.Select(r =>
            {
                site.Post("/Recomandation/Create", "Name=" + r + name);
                return site.Id("Recomandations", r + name);
            }).ToArray();
            return ids;
        }

        private string CreateExaminations(Ids ids, params int[] employees)
        {
            // AllExaminations is sent as both true and false, the pair a ticked check box posts
            // together with its hidden field. Only the first recommendation is ticked, and each
            // listed employee adds an Employee-prefixed ID field set to true.
            var fields = new[] { "Action=CreateExaminations", "CompanyID=" + ids.Company, "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice,
                "Recomandation" + ids.Recomandations[0] + "=true", "AllExaminations=true", "AllExaminations=false" };
            return site.Post("/Application/CompanyView", fields.Concat(employees.Select(e => "Employee" + e + "=true")).ToArray());
        }

        [Fact]
        public void CheckedEmployeesGetExaminationsWithTheChosenRecomandation()
        {
            var ids = Prepare(site, "Delta", 3);

            string page = CreateExaminations(ids, ids.Employees[0], ids.Employees[2]);

            // Returns one row per examination and recommendation; since only one recommendation
            // was ticked, each examination gives exactly one row.
            string rows = site.Sql("select x.ID, x.EmployeeID, r.RecomandationID from Examinations x join ExaminationRecomandations r on r.ExaminationID = x.ID"
                + " join Employees e on e.ID = x.EmployeeID where e.CompanyID = @p0 order by x.ID", ids.Company);
            // Rows come back separated by newlines with '|' between columns: x[0] is the
            // examination, x[1] the employee and x[2] the recommendation.
            var examinations = rows.Split('\n').Select(row => row.Split('|')).ToArray();
            // With the first and third of three employees ticked, exactly their two examinations
            // exist and the middle employee has none.
            Assert.Equal(new[] { ids.Employees[0] + "|" + ids.Recomandations[0], ids.Employees[2] + "|" + ids.Recomandations[0] },
                examinations.Select(x => x[1] + "|" + x[2]));
            foreach (var examination in examinations)
            {
                Assert.Contains("name=\"Examination" + examination[0] + "\"", page);
            }
            Assert.Equal(2, Regex.Matches(page, "<td>Periodic Delta</td>").Count);

            // With no company chosen there is no one to examine: the page comes back.
            Assert.Contains("name=\"CompanyID\"", site.Post("/Application/CompanyView", "Action=CreateExaminations", "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice));
        }

        [Fact]
        public void DateFilterShowsTheExaminationsOfTheChosenDay()
        {
            var ids = Prepare(site, "Epsilon", 1);
            // Two examinations on different days for the same employee; the Date ordering below
            // makes the first element the earlier one.
            foreach (var date in new[] { "2026-01-05", "2026-02-07" })
            {
                site.Post("/Examination/Create", "EmployeeID=" + ids.Employees[0], "Date=" + date, "ExaminationTypeID=" + ids.Type, "MedicalAdviceID=" + ids.Advice);
            }
            string[] examinations = site.Sql("select ID from Examinations where EmployeeID = @p0 order by Date", ids.Employees[0]).Split('\n');
            string first = "name=\"Examination" + examinations[0] + "\"", second = "name=\"Examination" + examinations[1] + "\"";

            // AllExaminations=false on its own means unticked, so only the chosen day's
            // examination is listed.
            string day = site.Post("/Application/CompanyView", "CompanyID=" + ids.Company, "ExaminationsDate=2026-01-05", "AllExaminations=false");
            Assert.Contains(first, day);
            Assert.DoesNotContain(second, day);

            // With the check box ticked, the day is ignored and both examinations appear.
            string all = site.Post("/Application/CompanyView", "CompanyID=" + ids.Company, "ExaminationsDate=2026-01-05", "AllExaminations=true", "AllExaminations=false");
            Assert.Contains(first, all);
            Assert.Contains(second, all);

            // The GET action takes day, month and year as separate values and also shows the date
            // and the advice name as table cells.
            string loaded = site.Get("/Application/LoadExaminations?companyID=" + ids.Company + "&allExaminations=false&day=5&month=1&year=2026");
            Assert.Contains(first, loaded);
            Assert.DoesNotContain(second, loaded);
            Assert.Contains("<td>5 ianuarie 2026</td>", loaded);
            Assert.Contains("<td>Apt Epsilon</td>", loaded);
        }

        [Fact]
        public void StoredExaminationsArePrintedOnceWithTheHostCompany()
        {
            var ids = Prepare(site, "Zeta", 3);
            CreateExaminations(ids, ids.Employees);
            var examinations = ids.Employees.Select(e => site.Sql("select ID from Examinations where EmployeeID = @p0", e)).ToArray();

            // Only the first and third employees' examinations are stored for printing.
            Assert.Equal("", site.Post("/Application/CompanyView", "Action=StoreExaminations", "CompanyID=" + ids.Company, "AllExaminations=true",
                "Examination" + examinations[0] + "=true", "Examination" + examinations[2] + "=true"));

            string print = site.Get("/Application/PrintExaminations");
            // Two stored examinations give two forms, each carrying the medical office header.
            Assert.Equal(2, Regex.Matches(print, "class=\"form\"").Count);
            Assert.Equal(2, Regex.Matches(print, "Cabinet Medical: Cabinet Medical Sanatatea").Count);
            Assert.Contains("Zeta1", print);
            Assert.Contains("Zeta3", print);
            Assert.DoesNotContain("Zeta2", print);
            Assert.Contains("Recomandari medicale: Ochelari Zeta", print);

            // A second request finds nothing left and shows the no-examinations message, so
            // printing uses up the stored set.
            Assert.Contains("Nu sunt inca examinari in perioada selectata!", site.Get("/Application/PrintExaminations"));
        }
    }
}
