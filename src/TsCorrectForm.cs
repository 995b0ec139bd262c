/*
 * A modal dialog that offers two timestamp correction modes. OK and Cancel set DialogResult and
 * close it, and the caller then reads Value().
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace IXRIMEX
{
	/// <summary>
	/// Dialog for timestamp correction.
	/// </summary>
	public class TsCorrectForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private RadioButton rbTimestampCorrect;
		private RadioButton rbTimestampFirst;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// ControlBox is false, which removes the title-bar close box, so the buttons set the
		/// result explicitly.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TsCorrectForm));
			this.label1 = new System.Windows.Forms.Label();
			this.rbTimestampCorrect = new System.Windows.Forms.RadioButton();
			this.rbTimestampFirst = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// rbTimestampCorrect
			// 
			this.rbTimestampCorrect.AccessibleDescription = null;
			this.rbTimestampCorrect.AccessibleName = null;
			resources.ApplyResources(this.rbTimestampCorrect, "rbTimestampCorrect");
			this.rbTimestampCorrect.BackgroundImage = null;
			this.rbTimestampCorrect.Checked = true;
			this.rbTimestampCorrect.Font = null;
			this.rbTimestampCorrect.Name = "rbTimestampCorrect";
			this.rbTimestampCorrect.TabStop = true;
			this.rbTimestampCorrect.UseVisualStyleBackColor = true;
			// 
			// rbTimestampFirst
			// 
			this.rbTimestampFirst.AccessibleDescription = null;
			this.rbTimestampFirst.AccessibleName = null;
			resources.ApplyResources(this.rbTimestampFirst, "rbTimestampFirst");
			this.rbTimestampFirst.BackgroundImage = null;
			this.rbTimestampFirst.Font = null;
			this.rbTimestampFirst.Name = "rbTimestampFirst";
			this.rbTimestampFirst.UseVisualStyleBackColor = true;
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
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// TsCorrectForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rbTimestampFirst);
			this.Controls.Add(this.rbTimestampCorrect);
			this.Controls.Add(this.label1);
			this.Font = null;
			this.Icon = null;
			this.Name = "TsCorrectForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		public TsCorrectForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Any state other than rbTimestampCorrect checked maps to First. That button starts
		/// checked, so an untouched dialog returns True.
		/// </summary>
		public TrackTsCorrection Value()
		{
			if (!this.rbTimestampCorrect.Checked) return TrackTsCorrection.First;
			return TrackTsCorrection.True;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
