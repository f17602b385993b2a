/*
 * Shows the main menu form without blocking, then runs a ScreenManager that draws onto that form's
 * render surface.
 */
using System;

namespace EvveRel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            MainMenuForm mainForm = new MainMenuForm();
            mainForm.Show();
            new ScreenManager(mainForm.GetXNARenderSurface(), mainForm).Run();
        }
    }
}
