/*
 * Hashes a SecureString's UTF-16 bytes after copying them out of unmanaged memory, and wipes both
 * copies whatever the outcome.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

namespace Telrovik.Utils
{
    public static class CryptoUtils
    {
        public enum Algorithm
        {
            MD5
        }

        /// <summary>
        /// Der Hash der UTF-16-Zeichen des Passworts, <paramref name="length"/> Bytes lang.
        /// </summary>
        public static byte[] GenerateHash(SecureString password, Algorithm algorithm, int length)
        {
            // Two bytes per UTF-16 character, so an empty password gives an empty array and the
            // hash of no input.
            var characters = new byte[password.Length * 2];
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                Marshal.Copy(pointer, characters, 0, characters.Length);
                var hash = algorithm switch
                {
                    Algorithm.MD5 => MD5.HashData(characters),
                    _ => throw new ArgumentOutOfRangeException(nameof(algorithm))
                };
                // MD5 gives 16 bytes, so length 4 returns the first four, and a length above 16 or
                // below 0 throws.
                return hash[..length];
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
                Array.Clear(characters);
            }
        }
    }
}
