using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes text so that it can later be checked against the stored hash, as the licence does with
/// its own data.
/// </summary>
public static class Cryptography
{
    public enum HashType
    {
        SHA256
    }

    /// <summary>
    /// The salt is appended to the input (null adds nothing), the UTF-8 bytes are hashed and the
    /// hash is written as lowercase hex: 64 characters for SHA256.
    /// </summary>
    public static string Hash(string input, HashType hashType, string salt)
    {
        using (HashAlgorithm algorithm = CreateAlgorithm(hashType))
        {
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(input + salt)).ConvertToString();
        }
    }

    /// <summary>
    /// True when the input hashes to exactly the given hash; a null hash never matches.
    /// </summary>
    public static bool Compare(string input, string hash, HashType hashType, string salt)
    {
        return Hash(input, hashType, salt) == hash;
    }

    static HashAlgorithm CreateAlgorithm(HashType hashType)
    {
        switch (hashType)
        {
            case HashType.SHA256:
                return SHA256.Create();
        }
        throw new ArgumentOutOfRangeException("hashType");
    }
}
