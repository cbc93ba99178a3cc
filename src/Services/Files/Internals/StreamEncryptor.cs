/*
 * Encrypts and decrypts streams with Rijndael, deriving the key and the IV from a password and
 * salt with Rfc2898DeriveBytes, so the same password and salt yield the same key and IV.
 * Encryption copies the input in 32 KB reads through a CryptoStream onto the output stream and can
 * enforce a size limit. Decryption returns a reading CryptoStream over the input, or a stream
 * built by a supplied factory.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class StreamEncryptor : IStreamEncryptor
    {
        #region Fields
        private readonly SymmetricAlgorithm _cryptoProvider = new RijndaelManaged();
        private const int _bufferSize = 32768;
        #endregion

        #region Methods
        public void EncryptStream(Stream inputStream, Stream outputStream, string password, string salt, long maxInputStreamSize)
        {
            byte[] key;
            byte[] iv;
            _GetKeyAndInitialVector(password, salt, out key, out iv);


            
            var cryptoStream = new CryptoStream(outputStream, _cryptoProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write);
            long totalBytesEncrypted = 0;

            int bytesRead;
            var buffer = new byte[_bufferSize];
            do
            {
                bytesRead = inputStream.Read(buffer, 0, _bufferSize);
                totalBytesEncrypted += bytesRead;
                // A maxInputStreamSize of zero or less disables the check; when the limit is
                // exceeded, the output may already hold the encrypted earlier chunks.
                if (maxInputStreamSize > 0 && totalBytesEncrypted > maxInputStreamSize)
                {
                    throw new FileTooLargeException("Input stream has exceeded maximum allowed size of " + maxInputStreamSize);
                }
                // The last pass writes zero bytes, which changes nothing, and the loop then ends.
                cryptoStream.Write(buffer, 0, bytesRead);
            } while (bytesRead > 0);
            // FlushFinalBlock writes the padded last block, without which the output could not be
            // decrypted; the CryptoStream is not disposed, which leaves outputStream open for the
            // caller.
            cryptoStream.FlushFinalBlock();
        }

        public Stream DecryptStream(Stream inputStream, string password, string salt, CryptoStreamFactory factory)
        {
            byte[] key;
            byte[] iv;
            _GetKeyAndInitialVector(password, salt, out key, out iv);

            if (factory != null)
            {
                // The factory receives the same arguments as the default path, so a caller can
                // substitute its own stream type.
                return factory(inputStream, _cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            }

            var cryptoStream = new CryptoStream(inputStream, _cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            return cryptoStream;
        }

        private void _GetKeyAndInitialVector(string password, string salt, out byte[] key, out byte[] iv)
        {
            // Encoding.Unicode gives two bytes per character, and Rfc2898DeriveBytes rejects salts
            // shorter than 8 bytes, so the salt needs at least 4 characters.
            var saltAsBytes = Encoding.Unicode.GetBytes(salt);
            var keyGenerator = new Rfc2898DeriveBytes(password, saltAsBytes);
            // The largest legal Rijndael key size is 256 bits, so the key is 32 bytes. The IV is
            // the next bytes from the same generator, 16 bytes with the default 128-bit block
            // size.
            key = keyGenerator.GetBytes(_cryptoProvider.LegalKeySizes[0].MaxSize / 8);
            iv = keyGenerator.GetBytes(_cryptoProvider.BlockSize / 8);
        }
        #endregion
    }
}
