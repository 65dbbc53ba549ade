/*
 * Drives the aptitude form: a page, plus a partial view that lists a company's employees and
 * examinations. The same partial creates examinations from checked employees and recommendations,
 * and can store a chosen set of examinations in session for printing. CompanyView is posted with
 * an Action string. Every post reloads the lookup lists and the selected company, then either
 * creates examinations (CreateExaminations) or builds a print model (StoreExaminations).
 * PrintExaminations reads the print model from session and removes it, so StoreExaminations must
 * come first and each stored selection prints once. LoadExaminations is a read-only list for one
 * company and date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MedicinaMuncii.UI.Mvc.Models.ViewModels;
using log4net;
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.IoC;
using MedicinaMuncii.Entities;
using System.Linq.Expressions;
using MedicinaMuncii.UI.Mvc.Properties;

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public class ApplicationController : BaseController
    {
        /// <summary>
        /// Session key shared by CompanyView, which writes the print model, and PrintExaminations,
        /// which takes it out again.
        /// </summary>
        private const string printVMSessionKey = "PrintVM";

        /// <summary>
        /// Value of AptitudeFormViewModel.Action that selects the creation branch in CompanyView;
        /// any other value, including null, only reloads the partial view.
        /// </summary>
        private const string createExaminationsAction = "CreateExaminations";

        /// <summary>
        /// Value of AptitudeFormViewModel.Action that selects the print-selection branch in
        /// CompanyView and makes it answer with empty content.
        /// </summary>
        private const string storeExaminationsAction = "StoreExaminations";

        private ICompanyService companyService;

        private IMedicalAdviceService medicalAdviceService;

        private IExaminationTypeService examinationTypeService;

        private IRecomandationService recomandationService;

        private IExaminationService examinationService;

        /// <summary>
        /// Services come from IoCWorker once for each controller instance, and all actions below
        /// share them.
        /// </summary>
        public ApplicationController()
        {
            companyService = IoCWorker.Resolve<ICompanyService>();
            medicalAdviceService = IoCWorker.Resolve<IMedicalAdviceService>();
            examinationService = IoCWorker.Resolve<IExaminationService>();
            examinationTypeService = IoCWorker.Resolve<IExaminationTypeService>();
            recomandationService = IoCWorker.Resolve<IRecomandationService>();
        }

        public ActionResult AptitudeForm()
        {
            return View();
        }

        /// <summary>
        /// Model binding fills viewModel from the post, while form supplies the checkbox fields
        /// named by entity ID (Employee{ID}, Recomandation{ID}, Examination{ID}), which have no
        /// view model property.
        /// </summary>
        public ActionResult CompanyView(AptitudeFormViewModel viewModel, FormCollection form)
        {
            viewModel.Companies = companyService.GetAll().OrderBy(c => c.Name);

            viewModel.MedicalAdvices = medicalAdviceService.GetAll();

            viewModel.ExaminationTypes = examinationTypeService.GetAll();

            viewModel.Recomandations = recomandationService.GetAll();

            viewModel.Examinations = new List<Examination>();
            if (viewModel.CompanyID != null)
            {    
                // The includes cover everything the loops below walk: employees with their
                // examinations and examination recommendations, plus address, persons and insults
                // for the view.
                viewModel.Company = companyService.GetByID(c => c.ID == viewModel.CompanyID.Value, "address", "employees.person", "employees.examinations", "employees.examinations.examinationrecomandations", "companyinsults.insult");
                
                foreach (Employee employee in viewModel.Company.employees)
                {
                    // With AllExaminations true every examination is kept. Otherwise an
                    // examination's calendar day is compared against ExaminationsDate as given, so
                    // only a midnight value can match, e.g. 2 May 00:00 matches an exam at 2 May
                    // 14:30 but 2 May 09:00 matches nothing.
                    foreach (Examination examination in employee.examinations.Where(ex => viewModel.AllExaminations || ex.Date.Date == viewModel.ExaminationsDate))
                    {
                        viewModel.Examinations.Add(examination);
                    }
                }
            }

            if (viewModel.Action == createExaminationsAction)
            {
                // Creation needs a loaded company plus a chosen medical advice and examination
                // type; without them the post just redisplays.
                if (viewModel.Company != null && viewModel.MedicalAdviceID != null && viewModel.ExaminationTypeID != null)
                {
                    foreach (Employee employee in viewModel.Company.employees)
                    {
                        // A checked employee posts the text true; a missing or empty field means
                        // unchecked.
                        string employeeValue = form[string.Format("Employee{0}", employee.ID)];
                        if (!string.IsNullOrEmpty(employeeValue) && Convert.ToBoolean(employeeValue))
                        {
                            Examination examination = new Examination();
                            examination.Date = DateTime.Now;
                            examination.EmployeeID = employee.ID;
                            examination.ExaminationTypeID = viewModel.ExaminationTypeID.GetValueOrDefault();
                            examination.MedicalAdviceID = viewModel.MedicalAdviceID.GetValueOrDefault();

                            // The same set of checked recommendations is attached to every
                            // examination created in this post.
                            foreach (Recomandation recomandation in viewModel.Recomandations)
                            {
                                string recomandationValue = form[string.Format("Recomandation{0}", recomandation.ID)];
                                if (!string.IsNullOrEmpty(recomandationValue))
                                {
                                    // A checkbox may post two comma-joined values, its checked
                                    // state and its hidden companion, e.g. true,false; only the
                                    // first is kept, so true,false reads as checked and false as
                                    // unchecked.
                                    if (recomandationValue.IndexOf(',') != -1)
                                    {
                                        recomandationValue = recomandationValue.Substring(0, recomandationValue.IndexOf(','));
                                    }
                                    if (Convert.ToBoolean(recomandationValue))
                                    {
                                        ExaminationRecomandation examinationRecomandation = new ExaminationRecomandation();
                                        examinationRecomandation.recomandation = recomandation;
                                        examination.examinationrecomandations.Add(examinationRecomandation);
                                    }
                                }
                            }

                            // Each examination is saved and then appended, so the partial view
                            // shows it alongside those loaded above.
                            examinationService.Add(examination);

                            viewModel.Examinations.Add(examination);
                        }
                    }
                }
            }

            if (viewModel.Action == storeExaminationsAction)
            {
                // The print model holds the type and advice lists, the host company whose ID comes
                // from application settings, and the examinations picked below.
                AptitudePrintFormViewModel printVM = new AptitudePrintFormViewModel();
                printVM.ExaminationTypes = viewModel.ExaminationTypes;
                printVM.MedicalAdvices = viewModel.MedicalAdvices;
                printVM.HostCompany = companyService.GetByID(c => c.ID == Settings.Default.HostCompanyID, "address");
                printVM.Examinations = new List<Examination>();
                // Only examinations already in viewModel.Examinations can be picked, that is, the
                // company's list under the current date filter.
                foreach (Examination ex in viewModel.Examinations)
                {
                    string value = form[string.Format("Examination{0}", ex.ID)];
                    if (!string.IsNullOrEmpty(value) && Convert.ToBoolean(value))
                    {
                        printVM.Examinations.Add(ex);
                    }
                }

                // Replaces any earlier selection for this session that has not been printed yet.
                Session[printVMSessionKey] = printVM;
            }
          
            //Make sure there is something selected for examination type and medical advice//
            if (viewModel.ExaminationTypeID == null && viewModel.ExaminationTypes.Count() > 0)
            {
                viewModel.ExaminationTypeID = viewModel.ExaminationTypes.First().ID;
            }

            if (viewModel.MedicalAdviceID == null && viewModel.MedicalAdvices.Count() > 0)
            {
                viewModel.MedicalAdviceID = viewModel.MedicalAdvices.First().ID;
            }
            

            ActionResult result = null;            
            // StoreExaminations answers with an empty ContentResult, its effect being the session
            // entry; every other action renders the partial view with the defaults chosen above.
            switch (viewModel.Action)
            {
                case storeExaminationsAction:
                    result = new ContentResult();
                    break;
                default:
                    result = PartialView(viewModel);
                    break;
            }

            return result;

        }

        /// <summary>
        /// Day, month and year are combined into one date. An impossible combination such as 31
        /// February makes the DateTime constructor throw ArgumentOutOfRangeException, but only when
        /// allExaminations is false, because the || skips the constructor otherwise.
        /// </summary>
        public ActionResult LoadExaminations(int companyID, bool allExaminations, int day, int month, int year)
        {
            Company company = companyService.GetByID(c => c.ID == companyID, "address", "employees", "employees.person", "employees.examinations", "employees.examinations.examinationtype", "employees.examinations.medicalAdvice");
            List<Examination> examinations = new List<Examination>();
            foreach (Employee employee in company.employees)
            {
                foreach (Examination ex in employee.examinations.Where(ex => allExaminations || ex.Date.Date == new DateTime(year, month, day).Date))
                {
                    examinations.Add(ex);
                }
            }
            return PartialView("Examinations", examinations);
        }

        /// <summary>
        /// Reads and clears the stored print model, so a second call or a refresh passes a null
        /// model to the print view.
        /// </summary>
        public ActionResult PrintExaminations()
        {
            AptitudePrintFormViewModel viewModel = null;
            if (Session[printVMSessionKey] != null)
            {
                viewModel = (AptitudePrintFormViewModel)Session[printVMSessionKey];
                Session.Remove(printVMSessionKey);
            }

            return View("AptitudeFormPrintList", viewModel);
        }

    }
}
