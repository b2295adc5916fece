/*
 * A named command with an id, and a generic form that also carries typed Args.
 */
namespace Matrix.Api
{
    public class Command : ICommand
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    public class Command<T> : Command, ICommand<T>
    {
        public T Args { get; set; }
    }
}
