namespace IXRIMEX
{
    partial class AvGMControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvGMControl));
            this.avGmGroupBox = new System.Windows.Forms.GroupBox();
            this.btnDockUndock = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.avGoogleMaps = new System.Windows.Forms.WebBrowser();
            this.avGmGroupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // avGmGroupBox
            //
            this.avGmGroupBox.AccessibleDescription = null;
            this.avGmGroupBox.AccessibleName = null;
            resources.ApplyResources(this.avGmGroupBox, "avGmGroupBox");
            this.avGmGroupBox.BackgroundImage = null;
            this.avGmGroupBox.Controls.Add(this.btnDockUndock);
            this.avGmGroupBox.Controls.Add(this.panel1);
            this.avGmGroupBox.Font = null;
            this.avGmGroupBox.Name = "avGmGroupBox";
            this.avGmGroupBox.TabStop = false;
            //
            // btnDockUndock
            //
            this.btnDockUndock.AccessibleDescription = null;
            this.btnDockUndock.AccessibleName = null;
            resources.ApplyResources(this.btnDockUndock, "btnDockUndock");
            this.btnDockUndock.BackgroundImage = null;
            this.btnDockUndock.Font = null;
            this.btnDockUndock.Name = "btnDockUndock";
            this.btnDockUndock.UseVisualStyleBackColor = true;
            this.btnDockUndock.Click += new System.EventHandler(this.btnDockUndock_Click);
            //
            // panel1
            //
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.avGoogleMaps);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            //
            // avGoogleMaps
            //
            this.avGoogleMaps.AccessibleDescription = null;
            this.avGoogleMaps.AccessibleName = null;
            resources.ApplyResources(this.avGoogleMaps, "avGoogleMaps");
            this.avGoogleMaps.MinimumSize = new System.Drawing.Size(20, 20);
            this.avGoogleMaps.Name = "avGoogleMaps";
            this.avGoogleMaps.ScrollBarsEnabled = false;
            //
            // AvGMControl
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.avGmGroupBox);
            this.Font = null;
            this.Name = "AvGMControl";
            this.avGmGroupBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox avGmGroupBox;
        private System.Windows.Forms.WebBrowser avGoogleMaps;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDockUndock;
    }
}
