/*
 * Contract for any object that accepts an ICommonBusinessItem through a single callback.
 */
using ValmeZo;

namespace DorsaVel.Reports {
    public interface IBusinessItemReceiver {
        void RecibirObjeto(ICommonBusinessItem o);
    }
}
