/*
 * ExaminationRecomandation service: the constructor resolves the matching repository through
 * IoCWorker and stores it both in its own field and in the base _repository used by inherited
 * methods.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class ExaminationRecomandationService : EntityService<ExaminationRecomandation>, IExaminationRecomandationService
    {
        private IExaminationRecomandationRepository examinationRecomandationRepository;

        public ExaminationRecomandationService()
        {
            examinationRecomandationRepository = IoCWorker.Resolve<IExaminationRecomandationRepository>();

            _repository = examinationRecomandationRepository;
        }
    }
}
