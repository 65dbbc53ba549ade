/*
 * Examination service with no logic of its own; it only wires a resolved examination repository
 * into the generic base so its CRUD methods work.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class ExaminationService : EntityService<Examination>, IExaminationService
    {
        private IExaminationRepository examinationRepository;

        public ExaminationService()
        {
            examinationRepository = IoCWorker.Resolve<IExaminationRepository>();

            _repository = examinationRepository;
        }
    }
}
