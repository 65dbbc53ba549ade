/*
 * CRUD actions for examination types, built on one service resolved from IoCWorker. Each POST
 * action calls the service and redirects to Index, or logs the exception and shows its view again;
 * Delete accepts only a POST with an anti-forgery token.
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
    public class ExaminationTypeController : BaseController
    {
        #region [ Private Members ]

        private IExaminationTypeService examinationTypeService;

        #endregion

        #region [ Constructors ]

        public ExaminationTypeController()
        {
            this.examinationTypeService = IoCWorker.Resolve<IExaminationTypeService>();
        }

        #endregion

        #region [ Action Methods ]

        public ActionResult Index()
        {
            // The whole list from GetAll becomes the Index view's model.
            IList<ExaminationType> examinationTypes = examinationTypeService.GetAll();
            return View(examinationTypes);
        }

        public ActionResult Create()
        {
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(ExaminationType examinationType)
        {
            try
            {
                // Any exception from Add is logged and the Create view is returned without a
                // model.
                examinationTypeService.Add(examinationType);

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
            // GetByID takes a predicate; here it matches the route id.
            ExaminationType examinationType = examinationTypeService.GetByID(et => et.ID == id);
            return View(examinationType);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Edit(ExaminationType examinationType)
        {
            try
            {
                // Update receives the instance bound from the posted form; on failure the Edit
                // view is rendered without it.
                examinationTypeService.Update(examinationType);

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
            // Deletes the examination types the predicate matches, then redirects to Index.
            examinationTypeService.Delete(et => et.ID == id);

            return RedirectToAction("Index");
        } 
        #endregion
    }
}
