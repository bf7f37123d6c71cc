/*
 * Delivery areas are read from DeliveryRepository into a read-only grid, and the loaded objects
 * are also kept in a list so that a selected row can be matched back to its object by id. Adding,
 * editing (by button or double-click), toggling and deleting all start from that selection, write
 * through the repository, and then call LoadAreas to rebuild both the list and the grid from
 * stored data. Adding and editing share one modal dialog built in code, which checks the name,
 * saves on the OK click and stays open if saving fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.Models;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class DeliveryAreaManagementForm : Form
    {
        /// <summary>
        /// Created once in the constructor and used for every read and write on this form.
        /// </summary>
        private readonly DeliveryRepository _deliveryRepo;

        private DataGridView _dgvAreas;
        /// <summary>
        /// Holds the objects behind the grid rows; GetSelectedArea finds the selected area here by
        /// AreaId, so LoadAreas replaces it at the same time it refills the grid. Toggles change
        /// these objects in place.
        /// </summary>
        private List<DeliveryArea> _areasList;

        public DeliveryAreaManagementForm()
        {
            _deliveryRepo = new DeliveryRepository();
            _areasList = new List<DeliveryArea>();

            // LoadAreas needs _dgvAreas, which InitializeControls creates, so the grid is filled
            // last.
            InitializeForm();
            InitializeControls();
            StyleHelper.ApplyFormStyle(this);
            LoadAreas();
        }

        private void InitializeForm()
        {
            this.Text = "إدارة مناطق التوصيل";
            this.Size = new Size(850, 550);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.TopMost = true;
        }

        /// <summary>
        /// Runs after the form is first displayed and sets TopMost again, then brings the form to
        /// the front and gives it focus.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeControls()
        {
            // Top Header Panel
            var headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = StyleHelper.Colors.Primary
            };
            var lblTitle = new Label
            {
                Text = "🗺️  إدارة مناطق ورسوم التوصيل",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 16),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblTitle);
            this.Controls.Add(headerPanel);

            // Bottom Action Panel
            var actionPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 65,
                BackColor = Color.FromArgb(241, 245, 249),
                Padding = new Padding(15, 12, 15, 12)
            };

            Button btnClose = new Button
            {
                Text = "إغلاق",
                Location = new Point(20, 12),
                Size = new Size(110, 40),
                BackColor = Color.FromArgb(149, 165, 166),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // Close only closes the form; nothing unsaved is held here, because every change is
            // saved as soon as it is made.
            btnClose.Click += (s, e) => this.Close();

            Button btnDelete = new Button
            {
                Text = "حذف المنطقة",
                Location = new Point(210, 12),
                Size = new Size(140, 40),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // DeleteArea, ToggleAreaStatus and the edit handler below all call GetSelectedArea,
            // which shows its own warning when no row is selected, so each handler only checks for
            // null.
            btnDelete.Click += (s, e) => DeleteArea();

            Button btnToggle = new Button
            {
                Text = "تفعيل / تعطيل",
                Location = new Point(360, 12),
                Size = new Size(140, 40),
                BackColor = Color.FromArgb(241, 196, 15),
                ForeColor = Color.Black,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnToggle.Click += (s, e) => ToggleAreaStatus();

            Button btnEdit = new Button
            {
                Text = "تعديل المنطقة",
                Location = new Point(510, 12),
                Size = new Size(140, 40),
                BackColor = Color.FromArgb(0, 123, 255),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnEdit.Click += (s, e) =>
            {
                var area = GetSelectedArea();
                if (area != null) ShowAreaDialog(area);
            };

            Button btnAdd = new Button
            {
                Text = "+ إضافة منطقة جديدة",
                Location = new Point(660, 12),
                Size = new Size(160, 40),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnAdd.Click += (s, e) => ShowAreaDialog();

            // The button positions are fixed coordinates inside the bottom panel, which is docked
            // and does not move them.
            actionPanel.Controls.AddRange(new Control[] { btnAdd, btnEdit, btnToggle, btnDelete, btnClose });
            this.Controls.Add(actionPanel);

            // Grid
            _dgvAreas = new DataGridView
            {
                Dock = DockStyle.Fill,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowTemplate = { Height = 40 },
                Font = new Font("Segoe UI", 10),
                ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
                {
                    BackColor = Color.FromArgb(241, 245, 249),
                    ForeColor = Color.FromArgb(51, 65, 85),
                    Font = new Font("Segoe UI", 10, FontStyle.Bold),
                    Alignment = DataGridViewContentAlignment.MiddleCenter,
                    Padding = new Padding(5)
                },
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter,
                    SelectionBackColor = Color.FromArgb(224, 231, 255),
                    SelectionForeColor = Color.FromArgb(30, 41, 59)
                }
            };

            // GetSelectedArea reads this column by the name "AreaId", so renaming the column or
            // dropping it breaks selection lookup. FillWeight values are proportions of the grid's
            // width: 10 + 35 + 20 + 20 + 15 = 100.
            _dgvAreas.Columns.Add(new DataGridViewTextBoxColumn { Name = "AreaId", HeaderText = "#", FillWeight = 10 });
            _dgvAreas.Columns.Add(new DataGridViewTextBoxColumn { Name = "AreaName", HeaderText = "اسم المنطقة", FillWeight = 35 });
            _dgvAreas.Columns.Add(new DataGridViewTextBoxColumn { Name = "DeliveryFee", HeaderText = "سعر التوصيل (د.ج)", FillWeight = 20 });
            _dgvAreas.Columns.Add(new DataGridViewTextBoxColumn { Name = "EstimatedMinutes", HeaderText = "الوقت التقريبي (دقيقة)", FillWeight = 20 });
            _dgvAreas.Columns.Add(new DataGridViewTextBoxColumn { Name = "Status", HeaderText = "الحالة", FillWeight = 15 });

            // The grid is read-only, so a double-click opens the edit dialog for the selected row
            // instead of editing a cell; with no selection it only shows the warning.
            _dgvAreas.DoubleClick += (s, e) =>
            {
                var area = GetSelectedArea();
                if (area != null) ShowAreaDialog(area);
            };

            this.Controls.Add(_dgvAreas);
            // Docked controls are laid out from the back of the z-order forward. Sending both
            // panels to the back lets them take the top and bottom edges first, and the Fill grid
            // then takes only the space between them instead of sliding underneath.
            _dgvAreas.BringToFront();
            headerPanel.SendToBack();
            actionPanel.SendToBack();
        }

        private void LoadAreas()
        {
            try
            {
                // If the repository throws here, neither the list nor the grid has changed yet, so
                // the previous rows stay on screen after the error message.
                _areasList = _deliveryRepo.GetAllAreas();
                _dgvAreas.Rows.Clear();

                foreach (var area in _areasList)
                {
                    // Values are given in column order. The fee is shown with two decimals in the
                    // current culture, for example 1500 becomes "1,500.00" under en-US formatting.
                    int rowIdx = _dgvAreas.Rows.Add(
                        area.AreaId,
                        area.AreaName,
                        area.DeliveryFee.ToString("N2"),
                        area.EstimatedMinutes,
                        area.IsActive ? "نشطة" : "معطلة"
                    );

                    var row = _dgvAreas.Rows[rowIdx];
                    // Inactive areas stay listed with the label "معطلة" and grey text, so they can
                    // still be selected and turned back on.
                    if (!area.IsActive)
                    {
                        row.DefaultCellStyle.ForeColor = Color.Gray;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل المناطق: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the cached object itself, not a copy, so callers that change it also change
        /// _areasList. Returns null with a warning when no row is selected, and null without a
        /// warning if the id is not in the list.
        /// </summary>
        private DeliveryArea GetSelectedArea()
        {
            if (_dgvAreas.SelectedRows.Count == 0)
            {
                MessageBox.Show("الرجاء اختيار منطقة من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // The cell holds the AreaId value added by LoadAreas, and Convert.ToInt32 turns the
            // boxed value back into an int for the lookup.
            int areaId = Convert.ToInt32(_dgvAreas.SelectedRows[0].Cells["AreaId"].Value);
            return _areasList.FirstOrDefault(a => a.AreaId == areaId);
        }

        private void ToggleAreaStatus()
        {
            var area = GetSelectedArea();
            if (area == null) return;

            try
            {
                // The flag is flipped on the cached object and that object is saved whole, so its
                // other fields are written back unchanged. LoadAreas then re-reads everything, so
                // the grid shows the stored state; a failed save flips the flag back.
                area.IsActive = !area.IsActive;
                _deliveryRepo.UpdateArea(area);
                LoadAreas();
            }
            catch (Exception ex)
            {
                area.IsActive = !area.IsActive;
                MessageBox.Show("خطأ في تغيير حالة المنطقة: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DeleteArea()
        {
            var area = GetSelectedArea();
            if (area == null) return;

            // Only an explicit Yes deletes; No or closing the message box leaves the area
            // untouched.
            if (MessageBox.Show($"هل أنت متأكد من حذف المنطقة '{area.AreaName}'؟", "تأكيد الحذف",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    _deliveryRepo.DeleteArea(area.AreaId);
                    MessageBox.Show("تم حذف المنطقة بنجاح", "تم الحذف", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The reload runs only after a successful delete, after the user dismisses the
                    // success message.
                    LoadAreas();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ في حذف المنطقة: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// A null argument means add and a non-null one means edit. In edit mode the dialog saves a
        /// copy of the cached object that was passed in, and the reload then replaces the cache.
        /// </summary>
        private void ShowAreaDialog(DeliveryArea areaToEdit = null)
        {
            bool isEdit = (areaToEdit != null);

            // A form shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block disposes the dialog and its controls.
            using (Form dlg = new Form())
            {
                dlg.Text = isEdit ? "تعديل بيانات المنطقة" : "إضافة منطقة توصيل جديدة";
                dlg.Size = new Size(450, 360);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MaximizeBox = false;
                dlg.MinimizeBox = false;
                dlg.RightToLeft = RightToLeft.Yes;
                dlg.RightToLeftLayout = true;
                dlg.BackColor = Color.White;
                dlg.TopMost = true;

                // Name
                var lblName = new Label
                {
                    Text = "اسم المنطقة *:",
                    Location = new Point(25, 20),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };
                var txtName = new TextBox
                {
                    Text = isEdit ? areaToEdit.AreaName : "",
                    Location = new Point(25, 45),
                    Size = new Size(380, 30),
                    Font = new Font("Segoe UI", 10)
                };

                // Fee
                var lblFee = new Label
                {
                    Text = "تكلفة التوصيل (د.ج) *:",
                    Location = new Point(25, 85),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };
                // Object initializers run in order, so Maximum is set before Value. Minimum keeps
                // its default of 0, and an existing fee outside 0 to 100000 makes the Value setter
                // throw ArgumentOutOfRangeException before the dialog opens. New areas start at
                // 200.
                var numFee = new NumericUpDown
                {
                    Location = new Point(25, 110),
                    Size = new Size(380, 30),
                    Font = new Font("Segoe UI", 10),
                    DecimalPlaces = 2,
                    Maximum = 100000,
                    Value = isEdit ? areaToEdit.DeliveryFee : 200
                };

                // Minutes
                var lblMinutes = new Label
                {
                    Text = "الوقت التقريبي للتوصيل (دقيقة) *:",
                    Location = new Point(25, 150),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };
                // The same rule applies here: a stored time outside 1 to 300 minutes throws when
                // Value is set. New areas start at 30 minutes.
                var numMinutes = new NumericUpDown
                {
                    Location = new Point(25, 175),
                    Size = new Size(380, 30),
                    Font = new Font("Segoe UI", 10),
                    Minimum = 1,
                    Maximum = 300,
                    Value = isEdit ? areaToEdit.EstimatedMinutes : 30
                };

                // Is Active
                var chkActive = new CheckBox
                {
                    Text = "المنطقة نشطة ومتاحة للتوصيل",
                    Location = new Point(25, 220),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10),
                    Checked = isEdit ? areaToEdit.IsActive : true
                };

                // A button's DialogResult is copied to the form before its Click handlers run. The
                // handler below can therefore keep the dialog open by resetting dlg.DialogResult
                // to None.
                Button btnSave = new Button
                {
                    Text = isEdit ? "حفظ التعديلات" : "إضافة المنطقة",
                    DialogResult = DialogResult.OK,
                    Location = new Point(245, 265),
                    Size = new Size(160, 40),
                    BackColor = StyleHelper.Colors.Primary,
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold),
                    Cursor = Cursors.Hand
                };
                btnSave.Click += (sender, e) =>
                {
                    // A name made only of spaces is rejected here. Accepted names are trimmed when
                    // saved, for example "  Centre " is stored as "Centre".
                    if (string.IsNullOrWhiteSpace(txtName.Text))
                    {
                        MessageBox.Show("الرجاء إدخال اسم المنطقة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Without this reset the OK result set by the button would close the
                        // dialog even though nothing was saved.
                        dlg.DialogResult = DialogResult.None;
                        txtName.Focus();
                        return;
                    }

                    try
                    {
                        if (isEdit)
                        {
                            // A copy carries the entered values, so a failed save leaves the cached
                            // area as stored.
                            var edited = new DeliveryArea { AreaId = areaToEdit.AreaId };
                            edited.AreaName = txtName.Text.Trim();
                            edited.DeliveryFee = numFee.Value;
                            // DecimalPlaces is 0 for this control, so the decimal Value is a whole
                            // number and the cast drops nothing.
                            edited.EstimatedMinutes = (int)numMinutes.Value;
                            edited.IsActive = chkActive.Checked;
                            _deliveryRepo.UpdateArea(edited);
                            MessageBox.Show("تم تحديث بيانات المنطقة بنجاح", "تم التعديل", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // AreaId is not set here, so the new object only has whatever default
                            // the model gives. The reload after the dialog closes reads the stored
                            // row back.
                            var newArea = new DeliveryArea
                            {
                                AreaName = txtName.Text.Trim(),
                                DeliveryFee = numFee.Value,
                                EstimatedMinutes = (int)numMinutes.Value,
                                IsActive = chkActive.Checked
                            };
                            _deliveryRepo.AddArea(newArea);
                            MessageBox.Show("تم إضافة المنطقة بنجاح", "تمت الإضافة", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("خطأ في حفظ المنطقة: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Keeps the dialog open with the entered values after a failed save so the
                        // user can correct them and try again.
                        dlg.DialogResult = DialogResult.None;
                    }
                };

                // Cancel, and also closing the dialog with its title-bar button, returns Cancel,
                // so the list is not reloaded.
                Button btnCancel = new Button
                {
                    Text = "إلغاء",
                    DialogResult = DialogResult.Cancel,
                    Location = new Point(25, 265),
                    Size = new Size(100, 40),
                    BackColor = Color.FromArgb(149, 165, 166),
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10),
                    Cursor = Cursors.Hand
                };

                dlg.Controls.AddRange(new Control[] { lblName, txtName, lblFee, numFee, lblMinutes, numMinutes, chkActive, btnSave, btnCancel });

                // OK reaches this point only when the save succeeded, because every failure path
                // resets the result to None. A reload happens only after a change was actually
                // stored.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    LoadAreas();
                }
            }
        }
    }
}
