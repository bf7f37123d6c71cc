/*
 * One customers row as CustomerRepository maps it; UpdateCustomer never writes Balance or Points.
 */
namespace FastFoodSystem.Models
{
    public class Customer
    {
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public decimal Balance { get; set; }
        public int Points { get; set; }
    }
}
