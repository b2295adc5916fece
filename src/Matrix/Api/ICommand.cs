namespace Matrix.Api
{
    /// <summary>
    /// Marks a command sent to the API; the generic form carries typed arguments.
    /// </summary>
    public interface ICommand
    {
    }

    public interface ICommand<T> : ICommand
    {
    }
}
