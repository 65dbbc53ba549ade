/*
 * Plain CRUD pages for the insult lookup list, where each action calls one IInsultService method.
 * Create and Edit posts log any exception and redisplay the form. Delete requires a POST carrying
 * an anti-forgery token.
 */
using System.Web;
using System.Web.Mvc;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.IoC;
using System;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public class InsultController : BaseController
    {
        private IInsultService insultService;

        public InsultController()
        {
            insultService = IoCWorker.Resolve<IInsultService>();
        }

        public ActionResult Index()
        {
            var insults = insultService.GetAll();
            return View(insults);
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Create(Insult insult)
        {
            try
            {
                insultService.Add(insult);
                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                log.Error(e);
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
            // The insult is looked up by a predicate on ID, and the result goes straight to the
            // edit view.
            var insult = insultService.GetByID(i => i.ID == id);
            return View(insult);
        }


        [HttpPost]
        public ActionResult Edit(Insult insult)
        {
            try
            {
                // Update receives the insult as bound from the posted form, ID included, so that
                // field must be posted back.
                insultService.Update(insult);                
                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                log.Error(e);                
                return View();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            // Removes every insult matching the ID predicate, then returns to the list.
            insultService.Delete(i => i.ID == id);
            return RedirectToAction("Index");
        }

    }
}
