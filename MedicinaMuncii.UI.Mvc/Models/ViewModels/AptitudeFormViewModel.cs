/*
 * Carries the aptitude form state between CompanyView and its partial view in both directions. The
 * controller fills the lookup lists and examinations, and the post binds back the selections and
 * the Action.
 */
using System;
using System.Collections.Generic;
using MedicinaMuncii.Entities;

namespace MedicinaMuncii.UI.Mvc.Models.ViewModels
{
    public class AptitudeFormViewModel
    {
        #region Data Properties

        public IEnumerable<Company> Companies
        {
            get;
            set;
        }

        /// <summary>
        /// Declared as IList because CompanyView adds both the found and the newly created
        /// examinations to it.
        /// </summary>
        public IList<Examination> Examinations
        {
            get;
            set;
        }

        public IEnumerable<MedicalAdvice> MedicalAdvices
        {
            get;
            set;
        }

        public IEnumerable<ExaminationType> ExaminationTypes
        {
            get;
            set;
        }

        public IEnumerable<Recomandation> Recomandations
        {
            get;
            set;
        }

        #endregion

        #region Action Properties

        public Company Company
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no company is chosen, so CompanyView loads no employees or examinations.
        /// </summary>
        public int? CompanyID
        {
            get;
            set;
        }

        /// <summary>
        /// Null on the first post; CompanyView then defaults it to the first examination type, if
        /// there is one.
        /// </summary>
        public int? ExaminationTypeID
        {
            get;
            set;
        }

        /// <summary>
        /// Null on the first post; CompanyView then defaults it to the first medical advice, if
        /// there is one.
        /// </summary>
        public int? MedicalAdviceID
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the CompanyView branch: CreateExaminations, StoreExaminations, or anything else
        /// for a plain reload.
        /// </summary>
        public string Action
        {
            get;
            set;
        }

        public DateTime ExaminationsDate
        {
            get;
            set;
        }

        public bool AllExaminations
        {
            get;
            set;
        }

        /// <summary>
        /// By default every examination is shown. ExaminationsDate starts at the current time with
        /// its time of day included.
        /// </summary>
        public AptitudeFormViewModel()
        {
            ExaminationsDate = DateTime.Now;
            AllExaminations = true;
        }

        #endregion
    }
}
