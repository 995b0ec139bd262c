namespace IXRIMEX
{
	partial class NmeaRMC
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TextBox tbDetails;
		private System.Windows.Forms.ListView lvDetails;
		private System.Windows.Forms.Label labTitle;
		private System.Windows.Forms.Label labTime;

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


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lvDetails = new System.Windows.Forms.ListView();
			this.tbDetails = new System.Windows.Forms.TextBox();
			this.labTitle = new System.Windows.Forms.Label();
			this.labTime = new System.Windows.Forms.Label();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 16);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.lvDetails);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tbDetails);
			this.splitContainer1.Size = new System.Drawing.Size(404, 284);
			this.splitContainer1.SplitterDistance = 235;
			this.splitContainer1.TabIndex = 1;
			// 
			// lvDetails
			// 
			this.lvDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvDetails.FullRowSelect = true;
			this.lvDetails.LabelWrap = false;
			this.lvDetails.Location = new System.Drawing.Point(0, 0);
			this.lvDetails.MultiSelect = false;
			this.lvDetails.Name = "lvDetails";
			this.lvDetails.Size = new System.Drawing.Size(404, 235);
			this.lvDetails.TabIndex = 0;
			this.lvDetails.UseCompatibleStateImageBehavior = false;
			this.lvDetails.View = System.Windows.Forms.View.Details;
			// 
			// tbDetails
			// 
			this.tbDetails.BackColor = System.Drawing.SystemColors.ControlLight;
			this.tbDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbDetails.Location = new System.Drawing.Point(0, 0);
			this.tbDetails.Multiline = true;
			this.tbDetails.Name = "tbDetails";
			this.tbDetails.ReadOnly = true;
			this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbDetails.Size = new System.Drawing.Size(404, 45);
			this.tbDetails.TabIndex = 0;
			this.tbDetails.WordWrap = false;
			// 
			// labTitle
			// 
			this.labTitle.AutoSize = true;
			this.labTitle.Location = new System.Drawing.Point(3, 0);
			this.labTitle.Name = "labTitle";
			this.labTitle.Size = new System.Drawing.Size(41, 13);
			this.labTitle.TabIndex = 2;
			this.labTitle.Text = "labTitle";
			this.labTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labTime
			// 
			this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labTime.AutoSize = true;
			this.labTime.Location = new System.Drawing.Point(315, 0);
			this.labTime.Name = "labTime";
			this.labTime.Size = new System.Drawing.Size(44, 13);
			this.labTime.TabIndex = 3;
			this.labTime.Text = "labTime";
			this.labTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// NmeaRMC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.labTime);
			this.Controls.Add(this.labTitle);
			this.Controls.Add(this.splitContainer1);
			this.Name = "NmeaRMC";
			this.Size = new System.Drawing.Size(404, 300);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion


	}
}
