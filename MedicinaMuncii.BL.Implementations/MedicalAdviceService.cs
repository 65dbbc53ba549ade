/*
 * Wires a MedicalAdvice repository, resolved when the service is created, into the generic base so
 * advice records can be read, added, updated and deleted.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class MedicalAdviceService : EntityService<MedicalAdvice>, IMedicalAdviceService
    {
        private IMedicalAdviceRepository medicalAdviceRepository;
        
        public MedicalAdviceService()
        {
            medicalAdviceRepository = IoCWorker.Resolve<IMedicalAdviceRepository>();

            _repository = medicalAdviceRepository;
        }
    }
}
