namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    internal class AutoInitialize
    {
        /// <summary>
        /// Runs once when this assembly's module loads, before any other code in it, so the Windows
        /// App SDK runtime is ready before the app touches it.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InitializeWindowsAppSDK()
        {
            Microsoft.Windows.ApplicationModel.WindowsAppRuntime.DeploymentManagerCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.DeploymentManagerCS
{
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            DeploymentResult deploymentResult = DeploymentManager.Initialize(Options);

            // Any status other than Ok ends the process, using the extended error HRESULT as the
            // exit code.
            if (deploymentResult.Status != DeploymentStatus.Ok)
            {
                // Close the app if the Windows App SDK runtime could not be initialized.
                Environment.Exit(deploymentResult.ExtendedError.HResult);

                // The call to Environment.Exit will throw to unwind this thread but in
                // case it doesn't we need to tell the compiler we don't expect to return below.
                Environment.FailFast($"WindowsAppRuntime.DeploymentManager.Initialize error 0x{{hr:X}}");
            }
        }

        internal static DeploymentInitializeOptions Options
        {
            get
            {
                // With OnErrorShowUI set, the runtime may show its own UI when initialization
                // fails.
                var options = new DeploymentInitializeOptions() {OnErrorShowUI = true};

                return options;
            }
        }
    }
}
