/*
 * Startup step that loads every Font Awesome style from the packaged font folder, completing
 * synchronously.
 */
using System;
using System.Threading.Tasks;
using FontAwesome6.Fonts;

namespace _talraNo.Activation
{
    public class InitFonts : IStartupActions
    {
        public Task ExecuteAsync()
        {
            FontAwesomeFonts.LoadAllStyles(new Uri("ms-appx:///Assets/Fonts/"));
            return Task.CompletedTask;
        }
    }
}
