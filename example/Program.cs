/*
 * Hashes the first command-line argument with salt, then prints the record, its self-check and
 * SHA-256/384/512 digests.
 */
using System;
using static Aldavo.Environment.Helpers.Hasher.Hasher;

var secret = args[0];
var record = HashWithSalt(secret);

Console.WriteLine(record);
Console.WriteLine(CheckHashWithSalt(record, secret));
Console.WriteLine(HashWithSha256(secret));
Console.WriteLine(HashWithSha384(secret));
Console.WriteLine(HashWithSha512(secret));
