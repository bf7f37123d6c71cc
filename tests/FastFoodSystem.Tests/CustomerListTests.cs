/*
 * Checks that two customer pickers put the cash customer first: ReportForm's cmbCustomers list,
 * and the combo in the dialog that LoyaltyManagementForm opens from BtnAddCustomer_Click.
 */
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Forms;
using Xunit;

namespace FastFoodSystem.Tests
{
    [Collection("db")]
    public class CustomerListTests
    {
        [Fact]
        public void CustomersListedWithTheCashCustomerFirst()
        {
            DataLayerTests.NewCustomer("زبون القائمة", "0599");
            Ui.Login();
            using (var ui = new Ui())
            {
                var report = Ui.Show(new ReportForm());
                var reportCustomers = ((System.Collections.Generic.List<Customer>)Ui.Get<ComboBox>(report, "cmbCustomers").DataSource);
                Assert.Equal("عميل نقدي", reportCustomers.First().Name);
                Assert.Contains(reportCustomers, c => c.Name == "زبون القائمة");

                var loyalty = Ui.Show(new LoyaltyManagementForm());
                ComboBox enrolList = null;
                // The lambda keeps the first ComboBox in the dialog and returns false. There,
                // Items[1], not Items[0], must be the cash customer.
                ui.OnDialog = f => { enrolList = Ui.Find<ComboBox>(f); return false; };
                Ui.Call(loyalty, "BtnAddCustomer_Click", null, System.EventArgs.Empty);
                Assert.Equal("عميل نقدي", ((Customer)enrolList.Items[1]).Name);
            }
        }
    }
}
