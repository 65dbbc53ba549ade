/*
 * Handles listing, creating, editing and deleting examinations, and keeps each examination's set
 * of linked recommendations in step with the checkboxes on its form. All services are resolved
 * once per controller instance in the constructor and shared by every action. The GET actions and
 * the failure paths of the POST actions fill the same four ViewData lists so the view can build
 * its pickers. On save, the examination is written first and its recommendation links are then
 * rebuilt from form keys.
 */
#region Using block
using System;
using System.Linq;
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
    public class ExaminationController : BaseController
    {
        private IExaminationService examinationService;
        private IEmployeeService employeeService;
        private IMedicalAdviceService medicalAdviceService;
        private IExaminationTypeService examinationTypeService;
        private IExaminationRecomandationService examinationRecomandationService;
        private IRecomandationService recomandationService;

        /// <summary>
        /// Services come from IoCWorker rather than constructor parameters, so this controller
        /// needs a parameterless constructor and a configured container before the first request.
        /// </summary>
        public ExaminationController()
        {
            examinationService = IoCWorker.Resolve<IExaminationService>();
            employeeService = IoCWorker.Resolve<IEmployeeService>();
            medicalAdviceService = IoCWorker.Resolve<IMedicalAdviceService>();
            examinationTypeService = IoCWorker.Resolve<IExaminationTypeService>();
            recomandationService = IoCWorker.Resolve<IRecomandationService>();
            examinationRecomandationService = IoCWorker.Resolve<IExaminationRecomandationService>();
        }

        public ActionResult Index()
        {
			// The include paths load the employee with its company and person, the medical advice
			// and the examination type in the same query, so the list view can show them.
			var examinations = examinationService.GetAll("employee", "employee.company", "medicalAdvice", "examinationtype", "employee.person");
			return View(examinations);
        }

        public ActionResult Create()
        {
            ViewData["Employees"] = employeeService.GetAll("person");
            ViewData["MedicalAdvices"] = medicalAdviceService.GetAll();
            ViewData["ExaminationTypes"] = examinationTypeService.GetAll();
            ViewData["Recomandations"] = recomandationService.GetAll();
            return View();
        } 

        [HttpPost]
        public ActionResult Create(Examination examination, FormCollection form)
        {
            try
            {
                examinationService.Add(examination);

                // Any form key containing "Recomandation" is taken as one recommendation checkbox
                // whose key ends in that recommendation's ID.
                var recomandationKeys = form.AllKeys.Where(k => k.Contains("Recomandation"));
                foreach (var recomandationKey in recomandationKeys)
                {
                    string recomandationValue = form[recomandationKey];

                    // A checked box can post a pair such as "true,false", so only the text before
                    // the first comma is kept, giving "true".
                    if (recomandationValue.Contains(','))
                        recomandationValue = recomandationValue.Substring(0, recomandationValue.IndexOf(','));

                    bool recomandationResult = false;
                    // TryParse leaves false for any value that is not a boolean, so such keys are
                    // skipped.
                    bool.TryParse(recomandationValue, out recomandationResult);

                    if (recomandationResult)
                    {
                        ExaminationRecomandation examinationRecomandation = new ExaminationRecomandation();
                        // For key "Recomandation7" the remaining "7" becomes RecomandationID 7. A
                        // key whose remainder is not a number makes Convert.ToInt32 throw, which
                        // sends control to the catch block.
                        examinationRecomandation.RecomandationID = Convert.ToInt32(recomandationKey.Replace("Recomandation", string.Empty));
                        // The link uses examination.ID as it stands after Add has returned.
                        examinationRecomandation.ExaminationID = examination.ID;
                        examinationRecomandationService.Add(examinationRecomandation);
                    }
                }

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);

                // The redisplayed view needs the same lists as the GET action, so they are loaded
                // again here.
                ViewData["Employees"] = employeeService.GetAll("person");
                ViewData["MedicalAdvices"] = medicalAdviceService.GetAll();
                ViewData["ExaminationTypes"] = examinationTypeService.GetAll();
                ViewData["Recomandations"] = recomandationService.GetAll();
                return View();
            }
        }

        public ActionResult Edit(int id)
        {
            ViewData["Employees"] = employeeService.GetAll("person");
            ViewData["MedicalAdvices"] = medicalAdviceService.GetAll();
            ViewData["ExaminationTypes"] = examinationTypeService.GetAll();
            ViewData["Recomandations"] = recomandationService.GetAll();
			// Loading examinationrecomandations with the examination lets the view mark which
			// recommendation boxes start checked.
			var examination = examinationService.GetByID(e => e.ID == id, "examinationrecomandations");
            return View(examination);
        }

        [HttpPost]
        public ActionResult Edit(Examination examination, FormCollection form)
        {
            try
            {
                examinationService.Update(examination);

                // All existing links are deleted before the form's checked boxes are added back,
                // so the stored set matches the form exactly. Adding without deleting first would
                // duplicate links that stayed checked.
                var examinationRecomandations = examinationRecomandationService.Find(er => er.ExaminationID == examination.ID);
                foreach (var examinationRecomandation in examinationRecomandations)
                {
                    examinationRecomandationService.Delete(examinationRecomandation);
                }

                var recomandationKeys = form.AllKeys.Where(k => k.Contains("Recomandation"));
                foreach (var recomandationKey in recomandationKeys)
                {
                    string recomandationValue = form[recomandationKey];

                    if (recomandationValue.Contains(','))
                        recomandationValue = recomandationValue.Substring(0, recomandationValue.IndexOf(','));

                    bool recomandationResult = false;
                    bool.TryParse(recomandationValue, out recomandationResult);

                    if (recomandationResult)
                    {
                        ExaminationRecomandation examinationRecomandation = new ExaminationRecomandation();
                        examinationRecomandation.RecomandationID = Convert.ToInt32(recomandationKey.Replace("Recomandation", string.Empty));
                        examinationRecomandation.ExaminationID = examination.ID;
                        examinationRecomandationService.Add(examinationRecomandation);
                    }
                }

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                log.Error(ex);

                ViewData["Employees"] = employeeService.GetAll("person");
                ViewData["MedicalAdvices"] = medicalAdviceService.GetAll();
                ViewData["ExaminationTypes"] = examinationTypeService.GetAll();
                ViewData["Recomandations"] = recomandationService.GetAll();
                // Unlike Create, the failed edit passes the posted examination back so the form
                // keeps its values.
                return View(examination);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
			// Deletion is by predicate on ID and is reached only through a POST carrying a valid
			// anti-forgery token.
			examinationService.Delete(e => e.ID == id);
            return RedirectToAction("Index");
        }
    }
}
