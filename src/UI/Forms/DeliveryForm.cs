/*
 * Delivery-order screen handlers: the grid is refilled from DeliveryRepository, the selected row's
 * bound DeliveryOrder is tracked in _selectedOrder, and both print buttons open InvoiceForm for
 * that order's ID.
 */
using System;
using System.Windows.Forms;
using FastFoodSystem.BLL.Managers;
using FastFoodSystem.Models;
using FastFoodSystem.DAL.Repositories;
using System.Drawing;

namespace FastFoodSystem.UI.Forms
{
    public partial class DeliveryForm : Form
    {
        private void BtnPrintInvoice_Click(object? sender, EventArgs e)
        {
            // Does nothing when no order is selected or its ID is 0.
            if (_selectedOrder == null || _selectedOrder.DeliveryOrderId == 0) return;
            
            using (var invoiceForm = new InvoiceForm(_selectedOrder.DeliveryOrderId))
            {
                invoiceForm.ShowDialog();
            }
        }

        private void BtnPrint_Click(object? sender, EventArgs e)
        {
            if (_selectedOrder == null || _selectedOrder.DeliveryOrderId == 0) return;

            // The form is used only for ShowPrintPreview and is disposed right after.
            using (var invoiceForm = new InvoiceForm(_selectedOrder.DeliveryOrderId))
            {
                invoiceForm.ShowPrintPreview();
            }
        }

        private void BtnRefresh_Click(object? sender, EventArgs e)
        {
            // Rebinding can change the selection, so the selection handler is called explicitly to
            // keep _selectedOrder in step with the grid.
            dgvOrders.DataSource = new DeliveryRepository().GetAllDeliveryOrders();
            DgvOrders_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Opens the dialog in create mode, as the delivery board does; the list reloads only on OK.
        /// </summary>
        private void BtnNewOrder_Click(object? sender, EventArgs e)
        {
            using (var dlg = new DeliveryOrderDialog(null))
            {
                if (dlg.ShowDialog() == DialogResult.OK) BtnRefresh_Click(sender, e);
            }
        }

        private void DgvOrders_SelectionChanged(object? sender, EventArgs e)
        {
            // A row whose bound item is not a DeliveryOrder leaves _selectedOrder null, which
            // turns both print actions into no-ops.
            _selectedOrder = dgvOrders.SelectedRows.Count > 0 ? dgvOrders.SelectedRows[0].DataBoundItem as DeliveryOrder : null;
        }

        /// <summary>
        /// Each toolbar button gets its own colour of icon from GenerateLedIcon.
        /// </summary>
        private void SetupIcons()
        {
            // توليد أيقونات LED محترفة
            btnRefresh.Image = GenerateLedIcon(Color.FromArgb(52, 152, 219));     // أزرق مشرق
            btnNewOrder.Image = GenerateLedIcon(Color.FromArgb(46, 204, 71));   // أخضر مشرق
            btnPrintInvoice.Image = GenerateLedIcon(Color.FromArgb(241, 196, 15)); // ذهبي مشرق
            btnPrint.Image = GenerateLedIcon(Color.FromArgb(155, 89, 182));      // بنفسجي مشرق
        }
    }
}
