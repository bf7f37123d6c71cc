using System;

namespace FastFoodSystem.Models
{
    public class User
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string PasswordHash { get; set; }
        public string FullName { get; set; }
        public string Role { get; set; }
        public bool IsActive { get; set; }
        public string Barcode { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
