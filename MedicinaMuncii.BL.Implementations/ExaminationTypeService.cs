/*
 * Provides ExaminationType lookups and changes through the inherited generic methods, once the
 * constructor has resolved the examination type repository and assigned it to the base field.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class ExaminationTypeService : EntityService<ExaminationType>, IExaminationTypeService
    {
        private IExaminationTypeRepository examinationTypeRepository;

        public ExaminationTypeService()
        {
            examinationTypeRepository = IoCWorker.Resolve<IExaminationTypeRepository>();

            _repository = examinationTypeRepository;
        }
    }
}
