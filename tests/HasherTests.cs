/*
 * Exercises the salted hasher and SHA helpers with xUnit: record layout and round trip, fixed
 * digest strings, a hand-built record at another iteration count, and a malformed record.
 */
using System;
using System.Security.Cryptography;
using Xunit;
using static Aldavo.Environment.Helpers.Hasher.Hasher;

namespace Aldavo.Environment.Helpers.Hasher.Tests
{
    public class HasherTests
    {
        [Fact]
        public void SaltedRecordChecksOnlyItsSecret()
        {
            var record = HashWithSalt("secret");
            // A record is three dot-separated fields: iteration count, Base64 salt and Base64 key.
            var parts  = record.Split('.');

            Assert.Equal(3, parts.Length);
            Assert.Equal("10000", parts[0]);
            Assert.Equal(16, Convert.FromBase64String(parts[1]).Length);
            Assert.Equal(32, Convert.FromBase64String(parts[2]).Length);
            // The salt is random, so hashing the same secret twice gives different records.
            Assert.NotEqual(record, HashWithSalt("secret"));
            // The tuple's first item reports a match, and the second stays false for a record at
            // 10000 iterations.
            Assert.Equal((true, false), CheckHashWithSalt(record, "secret"));
            Assert.Equal((false, false), CheckHashWithSalt(record, "Secret"));
        }

        [Fact]
        public void ShaDigestsMatchFipsVectors()
        {
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", HashWithSha256("abc"));
            Assert.Equal("cb00753f45a35e8bb5a03d699ac65007272c32ab0eded1631a8b605a43ff5bed8086072ba1e7cc2358baeca134c825a7", HashWithSha384("abc"));
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f", HashWithSha512("abc"));
        }

        [Fact]
        public void OtherIterationCountVerifiesAndNeedsRehash()
        {
            var salt   = RandomNumberGenerator.GetBytes(16);
            // Builds a record by hand at 5000 iterations in the same layout; it still matches, and
            // the second item turns true.
            var key    = Rfc2898DeriveBytes.Pbkdf2("secret", salt, 5000, HashAlgorithmName.SHA256, 32);
            var record = $"5000.{ Convert.ToBase64String(salt) }.{ Convert.ToBase64String(key) }";

            Assert.Equal((true, true), CheckHashWithSalt(record, "secret"));
        }

        [Fact]
        public void RecordWithoutThreePartsThrows()
        {
            // Two fields instead of three raise FormatException.
            Assert.Throws<FormatException>(() => CheckHashWithSalt("10000.salt", "secret"));
        }
    }
}
