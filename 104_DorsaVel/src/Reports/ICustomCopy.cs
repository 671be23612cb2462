/*
 * Contract for custom copy handling, given a WPF DataObject and a CopyTypes value.
 */
using System.Windows;

namespace DorsaVel.Reports {
    public interface ICustomCopy {
        void Copiar(DataObject obj, CopyTypes copyType);
    }
}
