/*
 * Rubber band of a mouse drag on a control: Start and Continue track the corner under the mouse
 * and draw the band on the owner, Stop ends it and returns the dragged rectangle in client pixels
 * (normalised, any direction of drag). Abort (Escape) leaves the band in the Aborted state, in
 * which Continue is ignored, so the still held button does not start a new band; the next Stop
 * then returns an empty rectangle and makes the state Inactive again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class Dragging
	{
		public enum DragState
		{
			Inactive,
			Active,
			Aborted
		}

		Control owner;
		Point startPt;
		Point endPt;
		DragState state = DragState.Inactive;

		public Dragging(Control owner)
		{
			this.owner = owner;
		}

		public DragState State
		{
			get { return state; }
		}

		Rectangle Band()
		{
			return Rectangle.FromLTRB(Math.Min(startPt.X, endPt.X), Math.Min(startPt.Y, endPt.Y),
			                          Math.Max(startPt.X, endPt.X), Math.Max(startPt.Y, endPt.Y));
		}

		/// <summary>
		/// Repaints the owner at once, then draws the band over it.
		/// </summary>
		void Draw()
		{
			owner.Invalidate();
			owner.Update();
			using (Graphics g = owner.CreateGraphics())
			using (Pen pen = new Pen(Color.Black))
			{
				pen.DashStyle = DashStyle.Dot;
				g.DrawRectangle(pen, Band());
			}
		}

		public void Start(Point pt)
		{
			startPt = pt;
			endPt = pt;
			state = DragState.Active;
			Draw();
		}

		public void Continue(Point pt)
		{
			if (state != DragState.Active)
				return;
			endPt = pt;
			Draw();
		}

		/// <summary>
		/// Returns the band as last drawn (its corner kept inside the view by the caller), not up
		/// to pt, so the points selected are those the user saw enclosed.
		/// </summary>
		public Rectangle Stop(Point pt)
		{
			Rectangle r = (state == DragState.Active) ? Band() : Rectangle.Empty;
			state = DragState.Inactive;
			owner.Invalidate();
			return r;
		}

		public void Abort()
		{
			if (state != DragState.Active)
				return;
			state = DragState.Aborted;
			owner.Invalidate();
		}
	}
}
