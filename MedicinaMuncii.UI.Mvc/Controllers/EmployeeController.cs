/*
 * CRUD actions for employees, built on four services resolved from IoCWorker at construction. GET
 * actions load data for the views; POST actions hand the bound employee to the services, redirect
 * to Index on success, and on an exception log it and show the form again. The Create and Edit
 * views need the company list in ViewData, so every path that renders them fills it again.
 */
#region [ Using Directives ]
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;
#endregion

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public class EmployeeController : BaseController
    {
        #region [ Private Members ]

        private IEmployeeService employeeService;
        private ICompanyService companyService;
        private IPersonService personService;
        private IAddressService addressService;

        #endregion

        #region [ Constructors ]

        public EmployeeController()
        {
            this.employeeService = IoCWorker.Resolve<IEmployeeService>();
            this.companyService = IoCWorker.Resolve<ICompanyService>();
            this.personService = IoCWorker.Resolve<IPersonService>();
            this.addressService = IoCWorker.Resolve<IAddressService>();
        }

        #endregion

        #region [ Action Methods ]

        public ActionResult Index()
        {
            IList<Employee> employees = employeeService.GetAll("company", "person");
            return View(employees);
        }

        public ActionResult Create()
        {
            ViewData["Companies"] = companyService.GetAll();
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(Employee employee)
        {
            // A missing number is filled with the next one available for the employee's company;
            // this call sits outside the try, so its exceptions are not caught here.
            if (!employee.Number.HasValue)
            {
                employee.Number = employeeService.GetNextAvailableNumber(employee.CompanyID);
            }

            try
            {
                employeeService.Add(employee);
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);

                ViewData["Companies"] = companyService.GetAll();
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
            ViewData["Companies"] = companyService.GetAll();

            // GetByID gets the relation names "person" and "person.address" along with the
            // predicate on the route id; these are the same related objects the POST Edit saves.
            Employee employee = employeeService.GetByID(e => e.ID == id, "person", "person.address");

            return View(employee);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(Employee employee)
        {
            try
            {
                // Address, person, then employee are saved in that order; a null person or
                // address, or any failing update, jumps to the catch after the earlier saves have
                // already run.
                addressService.Update(employee.person.address);
                personService.Update(employee.person);
                employeeService.Update(employee);

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);

                ViewData["Companies"] = companyService.GetAll();
                return View(employee);
            }
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            // Only a POST carrying a valid anti-forgery token reaches this; the employees matching
            // the id predicate are deleted.
            employeeService.Delete(e => e.ID == id);

            return RedirectToAction("Index");
        } 
        #endregion
    }
}
