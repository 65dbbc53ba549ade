/*
 * Person service that resolves the person repository at construction and passes it to the base
 * class, which performs every query and commit.
 */
using MedicinaMuncii.BL.Contracts;
using MedicinaMuncii.Repository.Contracts;
using MedicinaMuncii.Entities;
using MedicinaMuncii.IoC;

namespace MedicinaMuncii.BL.Implementations
{
    public class PersonService : EntityService<Person>, IPersonService
    {
        private IPersonRepository personRepository;

        public PersonService()
        {
            personRepository = IoCWorker.Resolve<IPersonRepository>();

            _repository = personRepository;
        }
    }
}
