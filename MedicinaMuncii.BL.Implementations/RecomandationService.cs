/*
 * Recomandation service with no extra members; construction resolves the recomandation repository
 * and assigns it to _repository, the field all inherited read and write methods depend on.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class RecomandationService : EntityService<Recomandation>, IRecomandationService
    {
        private IRecomandationRepository recomandationRepository;

        public RecomandationService()
        {
            recomandationRepository = IoCWorker.Resolve<IRecomandationRepository>();

            _repository = recomandationRepository;
        }
    }
}
