/*
 * Wraps a List<Position> and exposes only a count, foreach enumeration and indexed read and
 * replace. Callers can walk the stored positions and overwrite them in place, but none of the
 * members here adds or removes a position.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX {
	/// <summary>
	/// Holds a list of Positions.
	/// </summary>
	class PositionList {
		/// <summary>
		/// the internally stored list of positions
		/// </summary>
		private List<Position> posList;

		/// <summary>
		/// Constructor, creates a new PositionList with unlimited capacity
		/// </summary>
		public PositionList() {
			posList = new List<Position>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="capacity">the initial capacity of the list</param>
		public PositionList(Int32 capacity) {
			// A negative capacity throws ArgumentOutOfRangeException from List<T>. The capacity
			// only presizes the buffer and puts no limit on how many positions the list can hold.
			posList = new List<Position>(capacity);
		}

		/// <summary>
		/// the amount of positions in the list
		/// </summary>
		public int Count {
			get { return posList.Count; }
		}

		/// <summary>
		/// Method which returns an enumeration of this list (used by foreach)
		/// </summary>
		/// <returns></returns>
		public IEnumerator<Position> GetEnumerator() {
			return posList.GetEnumerator();
		}

		/// <summary>
		/// direct access to a position in the list
		/// </summary>
		/// <param name="idx">the index of the position in the list</param>
		/// <returns>the requested position</returns>
		public Position this[int idx] {
			get { return posList[idx]; }
			// The setter replaces an element that already exists, so idx must lie in 0..Count-1
			// and it cannot grow the list.
			set { posList[idx] = value; }	// setting values of existing positions is necessary for filtering
		}
	}
}
