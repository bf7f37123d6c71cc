/*
 * Signs a user in by loading the active account for a username and checking the password against
 * the stored value. The signed-in user is kept in a static property that permission checks read.
 */
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;

namespace FastFoodSystem.BLL.Services
{
    public class AuthenticationService
    {
        private readonly UserRepository _userRepository;
        public static User CurrentUser { get; set; }

        public AuthenticationService()
        {
            _userRepository = new UserRepository();
        }

        public User Login(string username, string password)
        {
            // The repository only filters by username and active flag; the password is checked
            // here.
            var user = _userRepository.Login(username);

            if (user != null)
            {
                // Verify with BCrypt
                try 
                {
                    // If Verify throws, for example on a stored value that is not a BCrypt hash,
                    // the catch compares the stored value with the input directly.
                    if (BCrypt.Net.BCrypt.Verify(password, user.PasswordHash))
                    {
                        CurrentUser = user;
                        return user;
                    }
                }
                catch
                {
                    // Fallback for plain text (migration safety net):
                    if (user.PasswordHash == password)
                    {
                        CurrentUser = user;
                        return user;
                    }
                }
            }
            // A wrong password or an unknown user returns null and leaves CurrentUser unchanged.
            return null;
        }

        public string HashPassword(string password)
        {
            return BCrypt.Net.BCrypt.HashPassword(password);
        }
    }
}
