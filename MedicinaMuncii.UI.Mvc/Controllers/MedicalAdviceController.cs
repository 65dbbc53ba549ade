/*
 * Create, edit, delete and list actions for medical advices, built on one service obtained from
 * IoCWorker when the controller is constructed. Failures in Add or Update are logged through the
 * base logger and the same view is rendered again, while success redirects to Index.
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
    public class MedicalAdviceController : BaseController
    {
        #region [ Private Members ]

        private IMedicalAdviceService medicalAdviceService;

        #endregion

        #region [ Constructors ]

        public MedicalAdviceController()
        {
            this.medicalAdviceService = IoCWorker.Resolve<IMedicalAdviceService>();
        }

        #endregion

        #region [ Action Methods ]

        public ActionResult Index()
        {
            // Index hands the full list from GetAll to the view as its model.
            IList<MedicalAdvice> medicalAdvices = medicalAdviceService.GetAll();
            return View(medicalAdvices);
        }

        public ActionResult Create()
        {
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(MedicalAdvice medicalAdvice)
        {
            try
            {
                // An exception from Add is logged and the Create view is returned with no model.
                medicalAdviceService.Add(medicalAdvice);
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
            // Edit loads one advice through a predicate matching the route id and passes it to the
            // view.
            MedicalAdvice medicalAdvice = medicalAdviceService.GetByID(ma => ma.ID == id);
            return View(medicalAdvice);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(MedicalAdvice medicalAdvice)
        {
            try
            {
                // Update receives the advice bound from the posted form; on an exception the Edit
                // view is returned with no model.
                medicalAdviceService.Update(medicalAdvice);

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return View();
            }
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            // Reached only by a POST with a valid anti-forgery token; deletes the advices matching
            // the id predicate.
            medicalAdviceService.Delete(ma => ma.ID == id);

            return RedirectToAction("Index");
        } 
        #endregion
    }
}
