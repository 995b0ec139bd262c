/*
 * Chart control that starts with blank chart and axis titles and lets Ctrl+Up and Ctrl+Down change
 * every axis font size by 1. ProcessDialogKey catches the two shortcuts and calls FontUpDown.
 * FontUpDown takes the new size from the first pane's X axis, applies it to all axes of every pane
 * in the master pane, and then repaints.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ZedGraph;

/* A derived class of ZedGraphControl with shortcut key strokes
 * to change the font size
 */
namespace IXRIMEX {
	public class AvZedGraphControl : ZedGraphControl
	{
		
		private System.ComponentModel.IContainer components;
		
		private bool keystrokeProcessed = false;

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

			this.Name = "AvZedGraphControl";
			this.Size = new System.Drawing.Size(330, 220);

			this.ResumeLayout(false);
		}
		
		public AvZedGraphControl() {
			InitializeComponent();
			
			// Remove descriptions
			GraphPane.Title.Text = "";
			GraphPane.XAxis.Title.Text = "";
			GraphPane.YAxis.Title.Text = "";
		}

		private void FontUpDown(int step) {
			
			// The current size is read from GraphPane's X scale only. At size 1, Ctrl+Down gives 0
			// and the change is skipped, so sizes stay positive.
			float f = GraphPane.XAxis.Scale.FontSpec.Size;
			
			f += step;
			if (f <= 0) return;
			
			foreach (GraphPane gp in MasterPane.PaneList) {
				
				gp.XAxis.Scale.FontSpec.Size = f;
				gp.XAxis.Title.FontSpec.Size = f;

				gp.X2Axis.Scale.FontSpec.Size = f;
				gp.X2Axis.Title.FontSpec.Size = f;
				
				foreach (YAxis yAxis in gp.YAxisList) {
					yAxis.Scale.FontSpec.Size = f;
					yAxis.Title.FontSpec.Size = f;
				}
				
				foreach (Y2Axis y2Axis in gp.Y2AxisList) {
					y2Axis.Scale.FontSpec.Size = f;
					y2Axis.Title.FontSpec.Size = f;
				}
			}
			
			// Invalidate(true) repaints child controls as well.
			Invalidate(true);
		}

		private void ProcessKey(Keys keyData) {
		}
		
		protected override void OnKeyPress(KeyPressEventArgs e) {
			/* To process key events, this form must have its KeyPreview property
			 * set to true.
			 * It is the KeyDown and KeyUp events that are filtered by the
			 * KeyPreview function. The KeyPress event goes to the control with the
			 * input focus regardless.
			 */
			base.OnKeyPress(e);
		}
		
		protected override bool ProcessDialogKey(Keys keyData) {
			
			// keystrokeProcessed ends true for the two shortcuts, Left, Right and any Ctrl or Alt
			// combination, and false for other keys.
			keystrokeProcessed = true;

			switch (keyData) {
				// Font size down/up
				case Keys.Control|Keys.Down:
					FontUpDown(-1);
					break;
				case Keys.Control|Keys.Up:
					FontUpDown(+1);
					break;
				// Movements
				case Keys.Left:
				case Keys.Right:
					break;
				default:
					/* Don't include modifier keys because they may be combined
					 * to keys like Ctrl+R
					 */
					if (((int)keyData & (int)Keys.Control) != (int)Keys.Control &&
					    ((int)keyData & (int)Keys.Alt) != (int)Keys.Alt)
						keystrokeProcessed = false;
					break;
			}
			
			// The base handler still runs for every key, the font shortcuts included.
			return base.ProcessDialogKey(keyData);
		}
		
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
		}
	}
}
