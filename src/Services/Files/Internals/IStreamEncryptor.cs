/*
 * Encrypts one stream into another under a password and salt with an input size limit. It decrypts
 * through a caller-supplied factory that builds the CryptoStream.
 */
using System.IO;
using System.Security.Cryptography;

namespace Autodesk.Social.Services.Files.Internals
{
    internal delegate CryptoStream CryptoStreamFactory(Stream inputStream, ICryptoTransform transform, CryptoStreamMode mode);

    internal interface IStreamEncryptor
    {
        void EncryptStream( Stream inputStream, Stream outputStream, string password, string salt, long maxInputStreamSize);

        Stream DecryptStream( Stream inputStream, string password, string salt, CryptoStreamFactory factory);
    }
}
