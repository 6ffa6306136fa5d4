using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// A user of the program: a name and the salted hash of the password.
    /// </summary>
    public class User
    {
        internal User(string name, string passwordHash)
        {
            Name = name;
            PasswordHash = passwordHash;
        }

        public string Name { get; internal set; }

        internal string PasswordHash { get; set; }

        /// <summary>
        /// The lists of the dialogs show the name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The program's users, kept in the settings (Users) between runs, one "salt:hash:name" line
    /// each. Passwords are kept only as salted PBKDF2 (SHA-256) hashes.
    /// </summary>
    public class UserAccessControl
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 100000;

        private readonly List<User> m_users = new List<User>();

        public UserAccessControl()
        {
            foreach (string line in Properties.Settings.Default.Users)
            {
                string[] parts = line.Split(new char[] { ':' }, 3);
                m_users.Add(new User(parts[2], parts[0] + ":" + parts[1]));
            }
        }

        public IEnumerable<User> Users
        {
            get { return m_users; }
        }

        /// <summary>
        /// The user by that name, or null.
        /// </summary>
        public User Find(string name)
        {
            return m_users.Find(user => user.Name == name);
        }

        /// <summary>
        /// Adds the user; false if a user by that name already exists.
        /// </summary>
        public bool AddUser(string name, string password)
        {
            if (Find(name) != null)
                return false;
            m_users.Add(new User(name, HashPassword(password)));
            Save();
            return true;
        }

        /// <summary>
        /// Renames the user and, unless password is null, gives it the new password; false if
        /// another user has that name.
        /// </summary>
        public bool ChangeUser(User user, string name, string password)
        {
            User other = Find(name);
            if (other != null && other != user)
                return false;
            user.Name = name;
            if (password != null)
                user.PasswordHash = HashPassword(password);
            Save();
            return true;
        }

        public void DeleteUser(User user)
        {
            m_users.Remove(user);
            Save();
        }

        /// <summary>
        /// Whether a user by that name exists and the password is the user's.
        /// </summary>
        public bool CheckPassword(string name, string password)
        {
            User user = Find(name);
            return user != null && VerifyPassword(password, user.PasswordHash);
        }

        /// <summary>
        /// A new random salt and the password's hash with it, as "salt:hash" in Base64.
        /// </summary>
        public static string HashPassword(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, HashSize);
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Whether the password gives the hash made by HashPassword.
        /// </summary>
        public static bool VerifyPassword(string password, string passwordHash)
        {
            string[] parts = passwordHash.Split(':');
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Convert.FromBase64String(parts[0]),
                Iterations, HashAlgorithmName.SHA256, HashSize);
            return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String(parts[1]));
        }

        private void Save()
        {
            StringCollection lines = new StringCollection();
            foreach (User user in m_users)
                lines.Add(user.PasswordHash + ":" + user.Name);
            Properties.Settings.Default.Users = lines;
            Properties.Settings.Default.Save();
        }
    }

    /// <summary>
    /// Dialog texts: the resources mark access keys with '&amp;', WPF with '_'.
    /// </summary>
    internal static class DialogText
    {
        internal static string AccessText(string text)
        {
            return text.Replace('&', '_');
        }
    }
}
