using System.ComponentModel;

namespace ValmeZo
{
    /// <summary>
    /// Asks for the password of a protected document: the handler sets Password, or Cancel.
    /// </summary>
    public class AskPasswordEventArgs : CancelEventArgs
    {
        public string Password { get; set; }
    }
}
