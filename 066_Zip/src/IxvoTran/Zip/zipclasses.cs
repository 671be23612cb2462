/*
 * Declares a callback delegate that receives a ZipStream.
 */
using System.IO.Compression;
using System.Security.Cryptography;

namespace IxvoTran.Zip
{
    internal delegate void CloseCallback(ZipStream stream);
}
