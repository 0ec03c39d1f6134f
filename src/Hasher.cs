/*
 * Derives salted PBKDF2 records for secrets, checks candidates against them, and gives plain
 * hexadecimal digests of text. HashWithSalt writes a record of iteration count, salt and key,
 * which CheckHashWithSalt parses to rederive the key with the stored salt and count. The SHA
 * methods share one helper that hashes UTF-8 bytes.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Aldavo.Environment.Helpers.Hasher
{
    public static class Hasher
    {
        private const int SaltSize  = 16;
        private const int KeySize   = 32;
        private const int Iterations= 10000;

        public static string HashWithSalt(string text)
        {
            using var algorithm = new Rfc2898DeriveBytes(text, SaltSize, Iterations, HashAlgorithmName.SHA256);

            var hash = Convert.ToBase64String(algorithm.GetBytes(KeySize));
            var salt = Convert.ToBase64String(algorithm.Salt);

            // Base64 never contains '.', so the dots split the record cleanly, e.g.
            // "10000.{salt}.{hash}".
            return $"{ Iterations }.{ salt }.{ hash }";
        }

        public static (bool, bool) CheckHashWithSalt(string hash, string compare)
        {
            var split = hash.Split(".", 3);

            if (split.Length != 3) 
                throw new FormatException("Unexpected Hash Format. Should be formatted as '{iterations}.{salt}.{hash}'");
            
            var iterations  = Convert.ToInt32(split[0]);
            var salt        = Convert.FromBase64String(split[1]);
            var hashBytes   = Convert.FromBase64String(split[2]);

            // A record made with another count, say 5000, still verifies but reports true here.
            var needRehash = iterations != Iterations;

            using var algorithm = new Rfc2898DeriveBytes(compare, salt, iterations, HashAlgorithmName.SHA256);
            return (algorithm.GetBytes(KeySize).SequenceEqual(hashBytes), needRehash);
        }

        public static string HashWithSha256(string text) => HashWithAlgorithm(SHA256.Create(), text);
        public static string HashWithSha384(string text) => HashWithAlgorithm(SHA384.Create(), text);
        public static string HashWithSha512(string text) => HashWithAlgorithm(SHA512.Create(), text);

        private static string HashWithAlgorithm(HashAlgorithm algorithm, string text)
        {
            var hashBytes   = algorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
            var output      = new StringBuilder();

            // x2 writes each byte as two lowercase hex digits, so SHA-256 gives 64 characters.
            foreach (var hashByte in hashBytes) 
                output.Append(hashByte.ToString("x2"));

            algorithm.Dispose();
            return output.ToString();
        }
    }
}
