/*
 * Provides list, create, edit and delete actions for recommendations, each passing straight
 * through to the recommendation service. A failed save is logged and the form is shown again.
 * Deletion requires a POST with an anti-forgery token.
 */
#region Using block
using System;
using System.Dynamic;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;
#endregion

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public class RecomandationController : BaseController
    {
        private IRecomandationService recomandationService;

        public RecomandationController()
        {
            recomandationService = IoCWorker.Resolve<IRecomandationService>();
        }

        public ActionResult Index()
        {
			var recomandations = recomandationService.GetAll();
			return View(recomandations);
        }

        public ActionResult Create()
        {
            return View();
        } 

        [HttpPost]
        public ActionResult Create(Recomandation recomandation)
        {
            try
            {
				recomandationService.Add(recomandation);
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // The form is redisplayed without a model, so values the user entered are not
                // passed back to it.
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
			// The recommendation is looked up by a predicate on ID rather than by a plain key.
			var recomandation = recomandationService.GetByID(r => r.ID == id);
            return View(recomandation);
        }

        [HttpPost]
        public ActionResult Edit(Recomandation recomandation)
        {
            try
            {
				recomandationService.Update(recomandation);
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return View();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
			recomandationService.Delete(r => r.ID == id);
            return RedirectToAction("Index");
        }
    }
}
