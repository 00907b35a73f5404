/*
 * Startup step contract: by default a step can always run, and executing it does nothing.
 */
using System.Threading.Tasks;

namespace _talraNo.Activation
{
    public interface IStartupActions
    {
        public Task<bool> CanExecuteAsync()
        {
            return Task.FromResult(true);
        }

        public Task ExecuteAsync()
        {
            return Task.FromResult(true);
        }
    }
}
