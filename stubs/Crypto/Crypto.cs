// Replacement of the easy.Crypto helper: AES-256-CBC with a key derived from the password by
// PBKDF2 (SHA-256). Output layout: 16-byte salt, 16-byte IV, then the ciphertext.
using System;
using System.Security.Cryptography;
using System.Text;

namespace easy
{
    public static class Crypto
    {
        const int SaltSize = 16, IvSize = 16, KeySize = 32, Iterations = 10000;

        public static byte[] encrypt(string data, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            using Aes aes = Aes.Create();
            aes.Key = Key(password, salt);
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(data ?? ""), aes.IV);
            byte[] result = new byte[SaltSize + IvSize + cipher.Length];
            salt.CopyTo(result, 0);
            aes.IV.CopyTo(result, SaltSize);
            cipher.CopyTo(result, SaltSize + IvSize);
            return result;
        }

        public static string decrypt(byte[] data, string password)
        {
            if (data == null || data.Length < SaltSize + IvSize + 16)
                throw new CryptographicException("easy.Crypto: data too short");
            using Aes aes = Aes.Create();
            aes.Key = Key(password, data.AsSpan(0, SaltSize).ToArray());
            byte[] plain = aes.DecryptCbc(data.AsSpan(SaltSize + IvSize), data.AsSpan(SaltSize, IvSize));
            return Encoding.UTF8.GetString(plain);
        }

        static byte[] Key(string password, byte[] salt) =>
            Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
    }
}
