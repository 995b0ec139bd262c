/*
 * A point or direction in three dimensions. Position uses it with x = longitude and y = latitude
 * in degrees, TrackPoint with earth-centred coordinates in metres.
 */
using System;

namespace IXRIMEX
{
	public struct Vector3
	{
		/// <summary>
		/// Kind of line a point is projected onto; only the infinite line through both points is
		/// used.
		/// </summary>
		public enum ProjectionType
		{
			Infinite
		}

		public double X;
		public double Y;
		public double Z;

		public Vector3(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double Magnitude
		{
			get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		/// <summary>
		/// Foot of the perpendicular from this point onto the line through lineFrom and lineTo.
		/// When both points are equal the line has no direction and lineFrom is returned.
		/// </summary>
		public Vector3 OrthogonalProjection(Vector3 lineFrom, Vector3 lineTo, ProjectionType type)
		{
			Vector3 d = lineTo - lineFrom;
			Vector3 p = this - lineFrom;
			double len2 = d.X * d.X + d.Y * d.Y + d.Z * d.Z;
			if (len2 == 0)
				return lineFrom;
			double t = (p.X * d.X + p.Y * d.Y + p.Z * d.Z) / len2;
			return new Vector3(lineFrom.X + t * d.X, lineFrom.Y + t * d.Y, lineFrom.Z + t * d.Z);
		}
	}
}
