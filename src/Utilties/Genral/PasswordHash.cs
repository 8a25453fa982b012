using System;
using System.Linq;
using System.Security.Cryptography;

namespace Utilties.Genral
{
    /// <summary>
    /// User passwords are stored as salted PBKDF2 (SHA-256) hashes: "PBKDF2$salt$hash", both base64.
    /// </summary>
    public static class PasswordHash
    {
        private const string Prefix = "PBKDF2$";
        private const int Iterations = 10000;

        public static string Hash(string password)
        {
            if (password == null)
            {
                return null;
            }
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            return Prefix + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(Derive(password, salt));
        }

        /// <summary>
        /// True when the password matches the stored value. A stored value without the prefix was
        /// saved before passwords were hashed and is compared as it stands.
        /// </summary>
        public static bool Verify(string password, string stored)
        {
            if (stored == null || !stored.StartsWith(Prefix) || password == null)
            {
                return stored == password;
            }
            string[] parts = stored.Split('$');
            return Derive(password, Convert.FromBase64String(parts[1])).SequenceEqual(Convert.FromBase64String(parts[2]));
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations, HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(32);
            }
        }
    }
}
