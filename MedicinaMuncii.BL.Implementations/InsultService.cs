/*
 * Insult service: inherits all query and write operations and only supplies them with an insult
 * repository resolved at construction.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class InsultService : EntityService<Insult>, IInsultService
    {
        private IInsultRepository insultRepository;

        public InsultService()
        {
            insultRepository = IoCWorker.Resolve<IInsultRepository>();

            _repository = insultRepository;
        }
    }
}
