/*
 * Declares two parameterless asynchronous steps, SaveContext and Redirect, each returning a Task.
 */
namespace BRITEVEX.PC.Blazor.Abstractions.Interfaces
{
    public interface IAuthRedirect
    {
        Task SaveContext();
        Task Redirect();
    }
}
