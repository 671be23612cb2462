/*
 * Extends IBusinessItemReceiver so implementers also accept an IExpression, or a business item
 * paired with a CustomSqlFunctions value.
 */
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Reports {
    public interface IExpressionReceiver : IBusinessItemReceiver {
        void RecibirExpresion(IExpression exp);
        void ReceiveFunction(ICommonBusinessItem bi, CustomSqlFunctions op);
    }
}
