namespace IXRIMEX
{
    partial class PhotoTagExifOption
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoTagExifOption));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbExePath = new System.Windows.Forms.TextBox();
            this.rbUseExifExternal = new System.Windows.Forms.RadioButton();
            this.rbUseExifInternal = new System.Windows.Forms.RadioButton();
            this.btnGetExePath = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // tbExePath
            // 
            this.tbExePath.AccessibleDescription = null;
            this.tbExePath.AccessibleName = null;
            resources.ApplyResources(this.tbExePath, "tbExePath");
            this.tbExePath.BackgroundImage = null;
            this.tbExePath.Font = null;
            this.tbExePath.Name = "tbExePath";
            // 
            // rbUseExifExternal
            // 
            this.rbUseExifExternal.AccessibleDescription = null;
            this.rbUseExifExternal.AccessibleName = null;
            resources.ApplyResources(this.rbUseExifExternal, "rbUseExifExternal");
            this.rbUseExifExternal.BackgroundImage = null;
            this.rbUseExifExternal.Font = null;
            this.rbUseExifExternal.Name = "rbUseExifExternal";
            this.rbUseExifExternal.UseVisualStyleBackColor = true;
            // 
            // rbUseExifInternal
            // 
            this.rbUseExifInternal.AccessibleDescription = null;
            this.rbUseExifInternal.AccessibleName = null;
            resources.ApplyResources(this.rbUseExifInternal, "rbUseExifInternal");
            this.rbUseExifInternal.BackgroundImage = null;
            this.rbUseExifInternal.Checked = true;
            this.rbUseExifInternal.Font = null;
            this.rbUseExifInternal.Name = "rbUseExifInternal";
            this.rbUseExifInternal.TabStop = true;
            this.rbUseExifInternal.UseVisualStyleBackColor = true;
            // 
            // btnGetExePath
            // 
            this.btnGetExePath.AccessibleDescription = null;
            this.btnGetExePath.AccessibleName = null;
            resources.ApplyResources(this.btnGetExePath, "btnGetExePath");
            this.btnGetExePath.BackgroundImage = null;
            this.btnGetExePath.Font = null;
            this.btnGetExePath.Name = "btnGetExePath";
            this.btnGetExePath.UseVisualStyleBackColor = true;
            this.btnGetExePath.Click += new System.EventHandler(this.btnGetExePath_Click);
            // 
            // PhotoTagExifOption
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btnGetExePath);
            this.Controls.Add(this.rbUseExifInternal);
            this.Controls.Add(this.rbUseExifExternal);
            this.Controls.Add(this.tbExePath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            this.Icon = null;
            this.Name = "PhotoTagExifOption";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbExePath;
        private System.Windows.Forms.RadioButton rbUseExifExternal;
        private System.Windows.Forms.RadioButton rbUseExifInternal;
        private System.Windows.Forms.Button btnGetExePath;
    }
}
