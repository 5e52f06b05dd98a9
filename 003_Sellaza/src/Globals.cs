using Microsoft.Office.Interop.PowerPoint;

namespace Sellaza
{
    /// <summary>
    /// The add-in object. The host creates it through Start with its Application once it has
    /// started: the settings file is created if missing and the ribbon is made for the host to show.
    /// </summary>
    public class SellazaAddIn
    {
        public PowerPointApplication Application;
        public Sellaza Ribbon;

        public static SellazaAddIn Start(PowerPointApplication application)
        {
            Globals.Main = new SellazaAddIn();
            Globals.Main.Application = application;
            SellazaIni.CreateInitFile();
            Globals.Main.Ribbon = new Sellaza();
            return Globals.Main;
        }
    }

    /// <summary>
    /// The running add-in, for the code that reads the host's Application.
    /// </summary>
    public static class Globals
    {
        public static SellazaAddIn Main;
    }
}
