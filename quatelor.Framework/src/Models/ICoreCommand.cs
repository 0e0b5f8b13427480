/*
 * Extends ICommand with an invalidate call, parameterless execution, and awaitable execution with
 * or without a parameter.
 */
namespace quatelor.Framework.Models {

  using System.Threading.Tasks;
  using System.Windows.Input;

  public interface ICoreCommand : ICommand {
    void Invalidate();

    void Execute();

    Task ExecuteAsync();

    Task ExecuteAsync(object parameter);
  } // ICoreCommand
}// quatelor.Framework.Models
