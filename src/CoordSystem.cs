/*
 * Maps values (X = longitude, Y = latitude growing upwards) to pixels of a view rectangle whose
 * origin is its upper left corner, Y down, as TrDisplay draws them. The value rectangle is the
 * window of values that fills the view; its Y is the minimum latitude, so the bottom-left pixel
 * of the view shows the rectangle's origin. X and Y are scaled independently. SetOriginUL with
 * store saves that window as home, which Restore brings back, and Zoom gives the visible span in
 * percent of home (100 = home, larger = zoomed out). A zero span or a view of zero or negative
 * size never yields NaN or infinity.
 */
using System;
using System.Drawing;

namespace IXRIMEX
{
	public class CoordSystem
	{
		/// <summary>
		/// Span used for an axis whose values do not spread (one point, or one meridian with no
		/// other axis to copy).
		/// </summary>
		const double MinSpan = 0.001;

		Rectangle view;
		// Visible value window: left longitude, bottom latitude, width and height.
		double vx = -180, vy = -90, vw = 360, vh = 180;
		double homeX, homeY, homeW = 360, homeH = 180;
		float zoom = 100;

		public RectangleF ValueRect
		{
			get { return new RectangleF((float)vx, (float)vy, (float)vw, (float)vh); }
		}

		public RectangleF ViewRect
		{
			get { return new RectangleF(view.X, view.Y, view.Width, view.Height); }
		}

		public float ViewRectX { get { return view.X; } }
		public float ViewRectY { get { return view.Y; } }
		public float ViewRectWidth { get { return view.Width; } }
		public float ViewRectHeight { get { return view.Height; } }

		// Pixels per value unit; a view narrower than one pixel counts as one pixel.
		double ScaleX { get { return Math.Max(view.Width, 1) / vw; } }
		double ScaleY { get { return Math.Max(view.Height, 1) / vh; } }

		public void SetOriginUL(Rectangle view, RectangleF value, bool store)
		{
			SetOriginUL(view, value, store, 100, 100);
		}

		/// <summary>
		/// Maps value into view so that it fills zoomX percent of the view width and zoomY percent
		/// of its height, centred; 90 leaves a 5 % margin on each side. With store the visible
		/// window becomes home.
		/// </summary>
		public void SetOriginUL(Rectangle view, RectangleF value, bool store, float zoomX, float zoomY)
		{
			this.view = view;
			double w = value.Width > 0 ? value.Width : (value.Height > 0 ? value.Height : MinSpan);
			double h = value.Height > 0 ? value.Height : (value.Width > 0 ? value.Width : MinSpan);
			vw = w * 100.0 / zoomX;
			vh = h * 100.0 / zoomY;
			vx = value.X + value.Width / 2.0 - vw / 2.0;
			vy = value.Y + value.Height / 2.0 - vh / 2.0;
			zoom = 100;
			if (store)
			{
				homeX = vx;
				homeY = vy;
				homeW = vw;
				homeH = vh;
			}
		}

		public void Restore()
		{
			vx = homeX;
			vy = homeY;
			vw = homeW;
			vh = homeH;
			zoom = 100;
		}

		/// <summary>
		/// Makes r exactly the visible window.
		/// </summary>
		public void SetValueRect(RectangleF r)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			vx = r.X;
			vy = r.Y;
			vw = r.Width;
			vh = r.Height;
			zoom = (float)(vw / homeW * 100.0);
		}

		/// <summary>
		/// Visible span in percent of home; setting it scales the window about its centre. It
		/// does not go below 1 (or below the current value, if that is already smaller).
		/// </summary>
		public float Zoom
		{
			get { return zoom; }
			set
			{
				float z = Math.Max(value, Math.Min(1f, zoom));
				double f = z / zoom;
				vx += vw * (1.0 - f) / 2.0;
				vy += vh * (1.0 - f) / 2.0;
				vw *= f;
				vh *= f;
				zoom = z;
			}
		}

		public PointF MidPointValue()
		{
			return new PointF((float)(vx + vw / 2.0), (float)(vy + vh / 2.0));
		}

		public void ShiftToMidPointValue(PointF mid)
		{
			vx = mid.X - vw / 2.0;
			vy = mid.Y - vh / 2.0;
		}

		public void ShiftToMidPointPixel(PointF pixel)
		{
			ShiftToMidPointValue(PointPixelToValue(pixel));
		}

		/// <summary>
		/// Moves the window by d pixels, +X east and +Y north.
		/// </summary>
		public void ShiftByPixel(PointF d)
		{
			vx += d.X / ScaleX;
			vy += d.Y / ScaleY;
		}

		/// <summary>
		/// Moves the window px percent of its width east and py percent of its height north.
		/// </summary>
		public void ShiftByPercent(float px, float py)
		{
			vx += vw * px / 100.0;
			vy += vh * py / 100.0;
		}

		public PointF PointPixelToValue(PointF pixel)
		{
			return new PointF((float)(vx + (pixel.X - view.X) / ScaleX),
			                  (float)(vy + (view.Bottom - pixel.Y) / ScaleY));
		}

		/// <summary>
		/// Pixel at which a position is drawn (the result is in pixels, not values).
		/// </summary>
		public PointF PositionToPointPixel(Position pos)
		{
			return new PointF((float)(view.X + (pos.LngDeg() - vx) * ScaleX),
			                  (float)(view.Bottom - (pos.LatDeg() - vy) * ScaleY));
		}

		// Lengths: pixels to value units, positive.
		public float PixelXToValueX(int px)
		{
			return (float)(Math.Abs(px) / ScaleX);
		}

		public float PixelYToValueY(int py)
		{
			return (float)(Math.Abs(py) / ScaleY);
		}

		public SizeF SizePixelToValue(SizeF size)
		{
			return new SizeF((float)(Math.Abs(size.Width) / ScaleX), (float)(Math.Abs(size.Height) / ScaleY));
		}
	}
}
