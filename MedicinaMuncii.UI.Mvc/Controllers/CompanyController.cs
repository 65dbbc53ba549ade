/*
 * CRUD pages for companies, each with an address and a set of insults shown as checkboxes. Every
 * action puts the full insult list in ViewData["Insults"] for the views. Create and edit save the
 * company first, then add one CompanyInsult link per checked Insult{ID} form field. Edit first
 * deletes all of the company's existing links, so the posted checkboxes replace the old set
 * entirely. Failures are logged and the form view is shown again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.IoC;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public class CompanyController : BaseController
    {
        private ICompanyService companyService;

        private IAddressService addressService;

        private IInsultService insultsService;

        private ICompanyInsultService companyInsultService;

        public CompanyController()
        {
            companyService = IoCWorker.Resolve<ICompanyService>();
            addressService = IoCWorker.Resolve<IAddressService>();
            insultsService = IoCWorker.Resolve<IInsultService>();
            companyInsultService = IoCWorker.Resolve<ICompanyInsultService>();
        }

        public ActionResult Index()
        {
            var companies = companyService.GetAll("employees", "address");

            ViewData["Insults"] = insultsService.GetAll();

            return View(companies);
        }

        public ActionResult Create()
        {
            ViewData["Insults"] = insultsService.GetAll();

            return View();
        }

        [HttpPost]
        public ActionResult Create(Company company, FormCollection form)
        {
            ViewData["Insults"] = insultsService.GetAll();

            try
            {
                // The company is saved before its links, whose CompanyID is read from company.ID
                // afterwards.
                companyService.Save(company);

                // Any posted key containing Insult counts as an insult checkbox, and what remains
                // after removing Insult is read as the insult ID, e.g. Insult7 gives 7.
                foreach (string field in form.AllKeys.Where(k => k.Contains("Insult")))
                {
                    string value = form[field];

                    //because the checkbox will be rendered as 2 posted params (1 for checked state and 1 for the hidden value)
                    if (value.Contains(','))
                    {
                        value = value.Substring(0, value.IndexOf(','));
                    }

                    bool insult = false;
                    // TryParse leaves insult false for anything it cannot read as a boolean, so
                    // such values count as unchecked.
                    bool.TryParse(value, out insult);

                    if (insult)
                    {
                        CompanyInsult companyInsult = new CompanyInsult();
                        // A key whose remainder is not a number makes Convert.ToInt32 throw, which
                        // reaches the catch after the company has already been saved.
                        companyInsult.InsultID = Convert.ToInt32(field.Replace("Insult", string.Empty));
                        companyInsult.CompanyID = company.ID;
                        companyInsultService.Add(companyInsult);
                    }
                }

                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                // Any failure is logged and the create view is shown without a model.
                log.Error(e);
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
            ViewData["Insults"] = insultsService.GetAll();

            Company company = companyService.GetByID(c => c.ID == id, "address", "companyinsults.insult");
            
            return View(company);
        }

        [HttpPost]
        public ActionResult Edit(Company company, FormCollection form)
        {
            ViewData["Insults"] = insultsService.GetAll();

            try
            {
                // The posted address is emptied of its companies and of its recorded changes. It
                // is then marked Added when its ID is 0 and Modified otherwise, so the save
                // inserts or updates it accordingly.
                Address address = company.address;
                address.companies.Clear();
                address.AcceptChanges();
                if (address.ID == 0)
                {
                    address.ChangeTracker.State = ObjectState.Added;
                }
                else
                {
                    address.ChangeTracker.State = ObjectState.Modified;
                }

                addressService.Save(address);

                // The saved address is reattached, and the company is marked Modified as a whole
                // before its own save.
                company.address = address;
                company.AcceptChanges();
                company.ChangeTracker.State = ObjectState.Modified;
                companyService.Save(company);

                // All existing insult links are deleted before the checked ones are added again,
                // so unchecking a box removes its link.
                foreach (CompanyInsult companyInsult in companyInsultService.Find(ci => ci.CompanyID == company.ID))
                {
                    companyInsultService.Delete(companyInsult);
                }

                foreach (string field in form.AllKeys.Where(k => k.Contains("Insult")))
                {
                    string value = form[field];

                    //because the checkbox will be rendered as 2 posted params (1 for checked state and 1 for the hidden value)
                    if (value.Contains(','))
                    {
                        value = value.Substring(0, value.IndexOf(','));
                    }

                    bool insult = false;
                    bool.TryParse(value, out insult);

                    if (insult)
                    {
                        CompanyInsult companyInsult = new CompanyInsult();
                        companyInsult.InsultID = Convert.ToInt32(field.Replace("Insult", string.Empty));
                        companyInsult.CompanyID = company.ID;
                        companyInsultService.Add(companyInsult);
                    }
                }

                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                log.Error(e);

                return View();
            }
        }

        /// <summary>
        /// Deletes by ID only through a POST that carries an anti-forgery token, then redirects to
        /// the list.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            ViewData["Insults"] = insultsService.GetAll();

            companyService.Delete(c => c.ID == id);

            return RedirectToAction("Index");
        }
    }
}
