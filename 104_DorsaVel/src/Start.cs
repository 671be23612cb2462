using System.Threading;

namespace DorsaVel
{
    /// <summary>
    /// Starts a Sydadex application: creates it, shows its main window and runs it. With
    /// SingleInstance, a second start hands its parameters to the instance already running
    /// (InstanceAttempt) and ends.
    /// </summary>
    public static class Start
    {
        public static void Main<T>() where T : SydadexApplication, new()
        {
            var app = new T();
            app.CreateMainWindow().Show();
            app.Run();
        }

        public static void SingleInstance<T>(string[] parameters) where T : SydadexApplication, new()
        {
            using (var mutex = new Mutex(true, "Sydadex." + typeof(T).FullName, out bool first))
            {
                if (!first)
                {
                    InstanceAttempt.Signal(parameters);
                    return;
                }
                Main<T>();
            }
        }
    }
}
