/*
 * Entry point that hands startup to DorsaVel.Start.Main with this program's Application type.
 */
using System;

namespace TalviRia
{
    internal static class StartSydadexAdministrador
    {
        [STAThread]
        public static void Main(string[] @params)
        {
            DorsaVel.Start.Main<Application>();
        }
    }
}
