/*
 * Lets staff manage roles and their permissions. Roles come from PermissionRepository, and the
 * checklist holds every permission PermissionManager defines. Selecting a role checks the
 * permissions stored for it, and _selectedRole remembers that role for save and delete. Saving
 * replaces the role's stored list with the checked items, then calls
 * PermissionManager.LoadPermissions. Adding a role lists and selects it; it is stored when its
 * permissions are saved.
 */
using System;
using System.Collections.Generic;
using FastFoodSystem.DAL.Repositories;

namespace FastFoodSystem.UI.Forms;

public class RoleForm : System.Windows.Forms.Form
{
    private readonly PermissionRepository _repo;
    /// <summary>
    /// Set only when a role is selected, and cleared after a delete; save and delete do nothing
    /// while it is null or empty.
    /// </summary>
    private string? _selectedRole;

    private System.ComponentModel.IContainer? components = null;
    private System.Windows.Forms.ListBox lstRoles = null!;
    private System.Windows.Forms.CheckedListBox chkListPermissions = null!;
    private System.Windows.Forms.Button btnAddRole = null!;
    private System.Windows.Forms.Button btnDeleteRole = null!;
    private System.Windows.Forms.Button btnSave = null!;
    private System.Windows.Forms.TextBox txtNewRole = null!;
    private System.Windows.Forms.Label label1 = null!;
    private System.Windows.Forms.Label label2 = null!;
    private System.Windows.Forms.Label label3 = null!;

    public RoleForm()
    {
        // Controls must exist before LoadData fills them, so InitializeComponent runs first.
        InitializeComponent();
        _repo = new PermissionRepository();
        UI.Helpers.StyleHelper.ApplyFormStyle(this);
        LoadData();
    }

    private void LoadData()
    {
        lstRoles.Items.Clear();
        var roles = _repo.GetAllRoles();
        foreach (var r in roles) lstRoles.Items.Add(r);

        chkListPermissions.Items.Clear();
        var perms = BLL.PermissionManager.GetAllDefinedPermissions();
        foreach (var p in perms) chkListPermissions.Items.Add(p);
    }

    private void lstRoles_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (lstRoles.SelectedItem == null) return;
        _selectedRole = lstRoles.SelectedItem.ToString();
        
        // All boxes are unchecked first, so ticks from the previously selected role do not carry
        // over.
        for (int i=0; i<chkListPermissions.Items.Count; i++) chkListPermissions.SetItemChecked(i, false);

        List<string> rolePerms = _repo.GetPermissions(_selectedRole);
        for (int i = 0; i < chkListPermissions.Items.Count; i++)
        {
            string permKey = chkListPermissions.Items[i].ToString();
            // Matching compares each item's text with the stored keys. A stored key with no
            // matching checklist item is ignored.
            if (rolePerms.Contains(permKey))
                chkListPermissions.SetItemChecked(i, true);
        }
    }

    private void btnAddRole_Click(object sender, EventArgs e)
    {
        string newRole = txtNewRole.Text.Trim();
        if (string.IsNullOrEmpty(newRole)) return;
        // The duplicate check only matches the exact text of an existing list item.
        if (lstRoles.Items.Contains(newRole)) { System.Windows.Forms.MessageBox.Show("الدور موجود بالفعل"); return; }
        
        // A role exists only through its permission rows, so the new role is only listed and
        // selected here, with nothing ticked; saving its permissions stores it.
        txtNewRole.Text = "";
        lstRoles.SelectedIndex = lstRoles.Items.Add(newRole);
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(_selectedRole)) return;
        var checkedKeys = new List<string>();
        foreach (var item in chkListPermissions.CheckedItems) checkedKeys.Add(item.ToString());
        
        _repo.SavePermissions(_selectedRole, checkedKeys);
        System.Windows.Forms.MessageBox.Show("تم حفظ الصلاحيات بنجاح", "نجاح", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        // Called after the save, so PermissionManager reloads the newly stored permissions.
        BLL.PermissionManager.LoadPermissions();
    }

    private void btnDeleteRole_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(_selectedRole)) return;
        // The role named exactly "Admin" can never be deleted from this form.
        if (_selectedRole == "Admin") { System.Windows.Forms.MessageBox.Show("لا يمكن حذف دور Admin"); return; }
        if (System.Windows.Forms.MessageBox.Show($"هل أنت متأكد من حذف دور {_selectedRole}؟", "تأكيد", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        {
            _repo.DeleteRole(_selectedRole);
            LoadData();
            _selectedRole = null;
            for (int i=0; i<chkListPermissions.Items.Count; i++) chkListPermissions.SetItemChecked(i, false);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, places them at fixed coordinates and wires the click and selection
    /// handlers. Layout is suspended until all controls are added.
    /// </summary>
    private void InitializeComponent()
    {
        lstRoles = new System.Windows.Forms.ListBox();
        chkListPermissions = new System.Windows.Forms.CheckedListBox();
        btnAddRole = new System.Windows.Forms.Button();
        btnDeleteRole = new System.Windows.Forms.Button();
        btnSave = new System.Windows.Forms.Button();
        txtNewRole = new System.Windows.Forms.TextBox();
        label1 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        label3 = new System.Windows.Forms.Label();
        SuspendLayout();
        // 
        // lstRoles
        // 
        lstRoles.FormattingEnabled = true;
        lstRoles.ItemHeight = 15;
        lstRoles.Location = new System.Drawing.Point(12, 110);
        lstRoles.Name = "lstRoles";
        lstRoles.Size = new System.Drawing.Size(200, 319);
        lstRoles.TabIndex = 0;
        lstRoles.SelectedIndexChanged += lstRoles_SelectedIndexChanged;
        // 
        // chkListPermissions
        // 
        chkListPermissions.CheckOnClick = true;
        chkListPermissions.FormattingEnabled = true;
        chkListPermissions.Location = new System.Drawing.Point(230, 40);
        chkListPermissions.Name = "chkListPermissions";
        chkListPermissions.Size = new System.Drawing.Size(300, 382);
        chkListPermissions.TabIndex = 1;
        // 
        // btnAddRole
        // 
        btnAddRole.Location = new System.Drawing.Point(137, 70);
        btnAddRole.Name = "btnAddRole";
        btnAddRole.Size = new System.Drawing.Size(75, 23);
        btnAddRole.TabIndex = 2;
        btnAddRole.Text = "إضافة";
        btnAddRole.UseVisualStyleBackColor = true;
        btnAddRole.Click += btnAddRole_Click;
        // 
        // btnDeleteRole
        // 
        btnDeleteRole.BackColor = System.Drawing.Color.MistyRose;
        btnDeleteRole.Location = new System.Drawing.Point(12, 440);
        btnDeleteRole.Name = "btnDeleteRole";
        btnDeleteRole.Size = new System.Drawing.Size(200, 30);
        btnDeleteRole.TabIndex = 3;
        btnDeleteRole.Text = "حذف الدور المحدد";
        btnDeleteRole.UseVisualStyleBackColor = false;
        btnDeleteRole.Click += btnDeleteRole_Click;
        // 
        // btnSave
        // 
        btnSave.BackColor = System.Drawing.Color.LightGreen;
        btnSave.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
        btnSave.Location = new System.Drawing.Point(230, 440);
        btnSave.Name = "btnSave";
        btnSave.Size = new System.Drawing.Size(300, 30);
        btnSave.TabIndex = 4;
        btnSave.Text = "حفظ التغييرات";
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += btnSave_Click;
        // 
        // txtNewRole
        // 
        txtNewRole.Location = new System.Drawing.Point(12, 70);
        txtNewRole.Name = "txtNewRole";
        txtNewRole.Size = new System.Drawing.Size(120, 23);
        txtNewRole.TabIndex = 5;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(12, 52);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(60, 15);
        label1.TabIndex = 6;
        label1.Text = "اسم الدور:";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
        label2.Location = new System.Drawing.Point(12, 9);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(95, 21);
        label2.TabIndex = 7;
        label2.Text = "إدارة الأدوار";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(230, 20);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(98, 15);
        label3.TabIndex = 8;
        label3.Text = "الصلاحيات المتاحة:";
        // 
        // RoleForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(550, 480);
        Controls.Add(label3);
        Controls.Add(label2);
        Controls.Add(label1);
        Controls.Add(txtNewRole);
        Controls.Add(btnSave);
        Controls.Add(btnDeleteRole);
        Controls.Add(btnAddRole);
        Controls.Add(chkListPermissions);
        Controls.Add(lstRoles);
        Name = "RoleForm";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        RightToLeftLayout = true;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "إدارة الصلاحيات";
        ResumeLayout(false);
        PerformLayout();
    }
}
