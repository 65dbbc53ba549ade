/*
 * Data bundle for an aptitude print view: the host company, a list of examinations, and the
 * examination types and medical advices it can use.
 */
#region [ Using Directives ]
using System.Collections.Generic;
using System.Web;
using MedicinaMuncii.Entities;
#endregion

namespace MedicinaMuncii.UI.Mvc.Models.ViewModels
{
    public class AptitudePrintFormViewModel
    {
        public Company HostCompany { get; set; }
        public IList<Examination> Examinations { get; set; }
        public IEnumerable<ExaminationType> ExaminationTypes { get; set; }
        public IEnumerable<MedicalAdvice> MedicalAdvices { get; set; }
    }
}
