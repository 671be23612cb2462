/*
 * Declares a generic delegate taking a ZYN node and a T parameter, returning bool.
 */
using IxvoTran.Reporting;

namespace A
{
    internal delegate bool GYN<T>(ZYN node, T param);
}
