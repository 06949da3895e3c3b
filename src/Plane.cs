/*
 * Holds the aircraft's seat layout and answers seat and aisle queries for passengers. InitSeats
 * loads an XML seat map from Resources, deserializes it into SeatMapType and builds one SeatRow
 * per row number, binding each Seat to a scene object found by name. It must run before the other
 * methods; if the resource is missing it returns and leaves seatRows and the aisle flags unset.
 * Rows are looked up by row number with a linear scan, while the aisle-flag arrays are indexed by
 * position in seatRows. The seats bordering an aisle are taken as the last seat of the block to
 * its left and the first seat of the block to its right.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Schemas;

[Serializable]
public class Plane
{
	public SeatRow[] seatRows;
	/// <summary>
	/// One flag per entry of seatRows, indexed by position and not by row number. A flag is true
	/// while that row's aisle segment is unlocked; it is set in InitSeats and toggled by
	/// LockAisleNearSeat and UnlockAisleNearSeat.
	/// </summary>
	private bool[] leftAisleFree;
	private bool[] centralAisleFree;
	private bool[] rightAisleFree;

	/// <summary>
	/// The deserialized map, kept after InitSeats for the overwing exit lookups.
	/// </summary>
	private SeatMapType seatMapType;

	public void InitSeats(string seatMapName)
	{
		// The path is relative to a Resources folder and has no extension; the as cast yields null
		// if the asset is absent or of another type.
		TextAsset seatMapTextAsset = Resources.Load("XML/SeatMaps/" + seatMapName) as TextAsset;

		if (seatMapTextAsset) {
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SeatMapType));
			using (StringReader reader = new StringReader(seatMapTextAsset.text)) {
				seatMapType = (SeatMapType)xmlSerializer.Deserialize(reader);
			}

			// compute total number of seat rows
			int totalSeatRows = 0;
			for (int s = 0; s < seatMapType.SeatRowSets.Length; s++) {
				// Row sets are inclusive ranges, so FromRow 1 and ToRow 10 give 10 rows; the array
				// is sized exactly before it is filled.
				totalSeatRows += (seatMapType.SeatRowSets[s].ToRow - seatMapType.SeatRowSets[s].FromRow) + 1;
			}

			// create empty seat rows
			seatRows = new SeatRow[totalSeatRows];
			int seatRowIndex = 0;
			for (int s = 0; s < seatMapType.SeatRowSets.Length; s++) {
				SeatRowSetType seatRowSet = seatMapType.SeatRowSets[s];

				for (int i = seatRowSet.FromRow; i <= seatRowSet.ToRow; i++) {
					int leftSeatsCount = 0;
					int centralSeatsCount = 0;
					int rightSeatsCount = 0;
					if (seatRowSet.SeatRowConfiguration.LeftSeatBlock != null) {
						leftSeatsCount = seatRowSet.SeatRowConfiguration.LeftSeatBlock.Length;
					}
					if (seatRowSet.SeatRowConfiguration.CentralSeatBlock != null) {
						centralSeatsCount = seatRowSet.SeatRowConfiguration.CentralSeatBlock.Length;
					}
					if (seatRowSet.SeatRowConfiguration.RightSeatBlock != null) {
						rightSeatsCount = seatRowSet.SeatRowConfiguration.RightSeatBlock.Length;
					}

					// A null block becomes a zero-length array, so later loops over leftSeats,
					// centralSeats and rightSeats see length 0 rather than null;
					// distanceFromPrevious is passed as 0.
					seatRows[seatRowIndex] = new SeatRow(i, seatRowSet.SeatClass, leftSeatsCount, centralSeatsCount, rightSeatsCount, 0.0f);

					for (int j = 0; j < leftSeatsCount; j++) {
						SeatIdentifiersType seatIdentifier = seatRowSet.SeatRowConfiguration.LeftSeatBlock[j];
						string seatName = string.Empty;
						// create Seat ID based on seat column, full or placeholder
						if (seatIdentifier.PlaceHolderPrefix != null) {
							seatName = seatIdentifier.PlaceHolderPrefix;
						} else {
							seatName = seatIdentifier.SeatColumn.ToString();
						}

						// pad leading zero if row number is under 10 (i.e., all rows under 10)
						if (i < 10) {
							// Adding the char '0' to a string concatenates, so a column whose enum
							// name is A gives A07 in row 7 and A12 in row 12.
							seatName += '0' + i.ToString();
						} else {
							seatName += i.ToString();
						}
						// GameObject.Find matches an active object with this exact name; the Seat
						// keeps whatever it returns, which is null when nothing matches.
						seatRows[seatRowIndex].leftSeats[j] = new Seat(GameObject.Find(seatName), i, seatIdentifier.SeatColumn, SeatColumnBlockType.Left);
					}

					for (int j = 0; j < centralSeatsCount; j++) {
						SeatIdentifiersType seatIdentifier = seatRowSet.SeatRowConfiguration.CentralSeatBlock[j];
						string seatName = string.Empty;
						// create Seat ID based on seat column, full or placeholder
						if (seatIdentifier.PlaceHolderPrefix != null) {
							seatName = seatIdentifier.PlaceHolderPrefix;
						} else {
							seatName = seatIdentifier.SeatColumn.ToString();
						}

						// pad leading zero if row number is under 10 (i.e., all rows under 10)
						if (i < 10) {
							seatName += '0' + i.ToString();
						} else {
							seatName += i.ToString();
						}
						seatRows[seatRowIndex].centralSeats[j] = new Seat(GameObject.Find(seatName), i, seatIdentifier.SeatColumn, SeatColumnBlockType.Central);
					}

					for (int j = 0; j < rightSeatsCount; j++) {
						SeatIdentifiersType seatIdentifier = seatRowSet.SeatRowConfiguration.RightSeatBlock[j];
						string seatName = string.Empty;
						// create Seat ID based on seat column, full or placeholder
						if (seatIdentifier.PlaceHolderPrefix != null) {
							seatName = seatIdentifier.PlaceHolderPrefix;
						} else {
							seatName = seatIdentifier.SeatColumn.ToString();
						}

						// pad leading zero if row number is under 10 (i.e., all rows under 10)
						if (i < 10) {
							seatName += '0' + i.ToString();
						} else {
							seatName += i.ToString();
						}
						seatRows[seatRowIndex].rightSeats[j] = new Seat(GameObject.Find(seatName), i, seatIdentifier.SeatColumn, SeatColumnBlockType.Right);
					}

					seatRowIndex += 1;
				}
			}
		} else {
			// Later queries read seatRows and seatMapType, and both stay unset on this path.
			return;
		}

		leftAisleFree = new bool[seatRows.Length];
		for (int i = 0; i < leftAisleFree.Length; i++) {
			leftAisleFree[i] = true;
		}

		centralAisleFree = new bool[seatRows.Length];
		for (int i = 0; i < centralAisleFree.Length; i++) {
			centralAisleFree[i] = true;
		}

		rightAisleFree = new bool[seatRows.Length];
		for (int i = 0; i < rightAisleFree.Length; i++) {
			rightAisleFree[i] = true;
		}
	}

	/// <summary>
	/// Returns the first row with this number, or null when the map has no such row.
	/// </summary>
	private SeatRow FindSeatRow(int rowNumber)
	{
		for (int r = 0; r < seatRows.Length; r++) {
			if (seatRows[r].rowNumber == rowNumber) {
				return seatRows[r];
			}
		}
		return null;
	}

	/// <summary>
	/// Searches the left, central and right blocks in that order, so if a column appears in more
	/// than one block the leftmost block wins.
	/// </summary>
	public Seat FindSeat(int row, SeatColumnType column)
	{
		SeatRow seatRow = FindSeatRow(row);

		// this will be true if the row is not in the seat map
		if (seatRow == null) {
			return null;
		}

		for (int i = 0; i < seatRow.leftSeats.Length; i++) {
			if (seatRow.leftSeats[i].column == column) {
				return seatRow.leftSeats[i];
			}
		}

		for (int i = 0; i < seatRow.centralSeats.Length; i++) {
			if (seatRow.centralSeats[i].column == column) {
				return seatRow.centralSeats[i];
			}
		}

		for (int i = 0; i < seatRow.rightSeats.Length; i++) {
			if (seatRow.rightSeats[i].column == column) {
				return seatRow.rightSeats[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the neighbour at index s-1 within the seat's own block. The first seat of a block,
	/// or a seat whose column is not found, yields null rather than crossing into another block.
	/// </summary>
	public Seat GetSeatOnLeft(Seat seat)
	{
		SeatRow seatRow = FindSeatRow(seat.row);

		switch (seat.columnBlock)
		{
			case SeatColumnBlockType.Left:
				for (int s = 0; s < seatRow.leftSeats.Length; s++) {
					if (seatRow.leftSeats[s].column == seat.column && s > 0) {
						return seatRow.leftSeats[s-1];
					}
				}
				break;
			case SeatColumnBlockType.Central:
				for (int s = 0; s < seatRow.centralSeats.Length; s++) {
					if (seatRow.centralSeats[s].column == seat.column && s > 0) {
						return seatRow.centralSeats[s - 1];
					}
				}
				break;
			case SeatColumnBlockType.Right:
				for (int s = 0; s < seatRow.rightSeats.Length; s++) {
					if (seatRow.rightSeats[s].column == seat.column && s > 0) {
						return seatRow.rightSeats[s - 1];
					}
				}
				break;
			default:
				return null;
		}
		return null;
	}

	/// <summary>
	/// Mirrors GetSeatOnLeft using index s+1, so the last seat of a block yields null.
	/// </summary>
	public Seat GetSeatOnRight(Seat seat)
	{
		SeatRow seatRow = FindSeatRow(seat.row);

		switch (seat.columnBlock) {
			case SeatColumnBlockType.Left:
				for (int s = 0; s < seatRow.leftSeats.Length; s++) {
					if (seatRow.leftSeats[s].column == seat.column && s < seatRow.leftSeats.Length - 1) {
						return seatRow.leftSeats[s + 1];
					}
				}
				break;
			case SeatColumnBlockType.Central:
				for (int s = 0; s < seatRow.centralSeats.Length; s++) {
					if (seatRow.centralSeats[s].column == seat.column && s < seatRow.centralSeats.Length - 1) {
						return seatRow.centralSeats[s + 1];
					}
				}
				break;
			case SeatColumnBlockType.Right:
				for (int s = 0; s < seatRow.rightSeats.Length; s++) {
					if (seatRow.rightSeats[s].column == seat.column && s < seatRow.rightSeats.Length - 1) {
						return seatRow.rightSeats[s + 1];
					}
				}
				break;
			default:
				return null;
		}
		return null;
	}

	/// <summary>
	/// Uses the first overwing exit with this name and checks whether the seat shares its row
	/// number and column block; an unknown name, or a map without overwing exits, gives false.
	/// </summary>
	public bool IsSeatOnOverwingExitBlock(Seat seat, string target)
	{
		if (seatMapType.OverwingExits != null) {
			for (int i = 0; i < seatMapType.OverwingExits.Length; i++) {
				if (seatMapType.OverwingExits[i].Name == target) {
					return seat.row == seatMapType.OverwingExits[i].Row && seat.columnBlock == seatMapType.OverwingExits[i].SeatColumnBlock;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// For an exit on the left block the aisle seat is that block's last entry, and for the right
	/// block its first. Exits on any other block, unknown names and rows missing from seatRows give
	/// null.
	/// </summary>
	public Seat GetSeatOnAisleNearOverwingExit(string target)
	{
		if (seatMapType.OverwingExits != null) {
			for (int i = 0; i < seatMapType.OverwingExits.Length; i++) {
				if (seatMapType.OverwingExits[i].Name == target) {
					SeatRow row = FindSeatRow(seatMapType.OverwingExits[i].Row);
					if (row != null) {
						switch (seatMapType.OverwingExits[i].SeatColumnBlock) {
							case SeatColumnBlockType.Left:
								return row.leftSeats[row.leftSeats.Length - 1];
							case SeatColumnBlockType.Right:
								return row.rightSeats[0];
						}
					}
				}
			}
		}

		return null;
	}

	private int FindSeatRowIndex(int rowNumber)
	{
		for (int i = 0; i < seatRows.Length; i++) {
			if (seatRows[i].rowNumber == rowNumber) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Classifies which aisle segment a seat opens onto. A side block faces its own Left or Right
	/// aisle when the row also has central seats, and the single Center aisle otherwise. FullWidth
	/// is returned when the seat's column is not among the row's central seats, or when the block
	/// is none of the three.
	/// </summary>
	private Aisle.AislePosition GetNearbyAislePosition(Seat seat, int rowIndex)
	{
		switch (seat.columnBlock)
		{
			case SeatColumnBlockType.Left:
				if (seatRows[rowIndex].centralSeats.Length > 0) {
					return Aisle.AislePosition.Left;
				} else {
					return Aisle.AislePosition.Center;
				}
			case SeatColumnBlockType.Central:
				for (int i = 0; i < seatRows[rowIndex].centralSeats.Length; i++) {
					if (seatRows[rowIndex].centralSeats[i].column == seat.column) {
						// Float division splits the central block by index. With 4 seats, indices
						// 0 and 1 go Left and 2 and 3 go Right; with 3 seats, index 1 is below 1.5
						// and goes Left, where integer division would send it Right.
						if (i < (float)seatRows[rowIndex].centralSeats.Length / 2.0f) {
							return Aisle.AislePosition.Left;
						} else {
							return Aisle.AislePosition.Right;
						}
					}
				}
				break;
			case SeatColumnBlockType.Right:
				if (seatRows[rowIndex].centralSeats.Length > 0) {
					return Aisle.AislePosition.Right;
				} else {
					return Aisle.AislePosition.Center;
				}
		}
		return Aisle.AislePosition.FullWidth;
	}

	public bool IsAisleNearSeatFree(Seat currentSeat)
	{
		int rowIndex = FindSeatRowIndex(currentSeat.row);
		Aisle.AislePosition seatAislePosition = GetNearbyAislePosition(currentSeat, rowIndex);

		// FullWidth reports the aisle as free, in line with Lock and Unlock, which keep no flag
		// for it.
		switch (seatAislePosition) {
			case Aisle.AislePosition.Left:
				return leftAisleFree[rowIndex];
			case Aisle.AislePosition.Center:
				return centralAisleFree[rowIndex];
			case Aisle.AislePosition.Right:
				return rightAisleFree[rowIndex];
			default:
				return true;
		}
	}

	/// <summary>
	/// Locking is a plain flag with no count or owner, so two locks followed by one unlock leave
	/// the segment free.
	/// </summary>
	public void LockAisleNearSeat(Seat currentSeat)
	{
		int rowIndex = FindSeatRowIndex(currentSeat.row);
		Aisle.AislePosition seatAislePosition = GetNearbyAislePosition(currentSeat, rowIndex);

		switch (seatAislePosition) {
			case Aisle.AislePosition.Left:
				leftAisleFree[rowIndex] = false;
				break;
			case Aisle.AislePosition.Center:
				centralAisleFree[rowIndex] = false;
				break;
			case Aisle.AislePosition.Right:
				rightAisleFree[rowIndex] = false;
				break;
		}
	}

	public void UnlockAisleNearSeat(Seat prevSeat)
	{
		int rowIndex = FindSeatRowIndex(prevSeat.row);
		Aisle.AislePosition seatAislePosition = GetNearbyAislePosition(prevSeat, rowIndex);

		switch (seatAislePosition) {
			case Aisle.AislePosition.Left:
				leftAisleFree[rowIndex] = true;
				break;
			case Aisle.AislePosition.Center:
				centralAisleFree[rowIndex] = true;
				break;
			case Aisle.AislePosition.Right:
				rightAisleFree[rowIndex] = true;
				break;
		}
	}

	public Seat GetSeatOnAisleNearPositionAndOnSide(Vector3 personPosition, string side, Aisle.AislePosition aislePosition)
	{
		// The row closest along z wins. The strict comparison keeps the earlier row on ties, and
		// rows whose relevant block is null or empty are skipped.
		int bestRowIndex = -1;
		float lowestDistance = float.MaxValue;

		// The side picks the block bordering the aisle. For the Center aisle it is the last left
		// or first right seat, for the Left aisle the last left or first central seat, and for the
		// Right aisle the last central or first right seat. Any side other than Left is handled as
		// the right side, and FullWidth returns null.
		switch (aislePosition)
		{
			case Aisle.AislePosition.Center:
				if (side == "Left") {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].leftSeats != null && seatRows[i].leftSeats.Length > 0) {
							Vector3 seatPosition = seatRows[i].leftSeats[seatRows[i].leftSeats.Length - 1].gameObject.transform.position;
							float distance = Mathf.Abs(seatPosition.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].leftSeats[seatRows[bestRowIndex].leftSeats.Length - 1];
				} else {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].rightSeats != null && seatRows[i].rightSeats.Length > 0) {
							Vector3 seatPosition = seatRows[i].rightSeats[0].gameObject.transform.position;
							float distance = Mathf.Abs(seatPosition.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].rightSeats[0];
				}
			case Aisle.AislePosition.Left:
				if (side == "Left") {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].leftSeats != null && seatRows[i].leftSeats.Length > 0) {
							Vector3 seatPosition = seatRows[i].leftSeats[seatRows[i].leftSeats.Length - 1].gameObject.transform.position;
							float distance = Mathf.Abs(seatPosition.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].leftSeats[seatRows[bestRowIndex].leftSeats.Length - 1];
				} else {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].centralSeats != null && seatRows[i].centralSeats.Length > 0) {
							Vector3 seatPosition = seatRows[i].centralSeats[0].gameObject.transform.position;
							float distance = Mathf.Abs(seatPosition.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].centralSeats[0];
				}
			case Aisle.AislePosition.Right:
				if (side == "Left") {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].centralSeats != null && seatRows[i].centralSeats.Length > 0) {
							Vector3 seatPosition = seatRows[i].centralSeats[seatRows[i].centralSeats.Length - 1].gameObject.transform.position;
							float distance = Mathf.Abs(seatPosition.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].centralSeats[seatRows[bestRowIndex].centralSeats.Length - 1];
				} else {
					for (int i = 0; i < seatRows.Length; i++) {
						if (seatRows[i].rightSeats != null && seatRows[i].rightSeats.Length > 0) {
							float distance = Mathf.Abs(seatRows[i].rightSeats[0].gameObject.transform.position.z - personPosition.z);

							if (distance < lowestDistance) {
								lowestDistance = distance;
								bestRowIndex = i;
							}
						}
					}

					return seatRows[bestRowIndex].rightSeats[0];
				}
		}

		return null;
	}

	/// <summary>
	/// True when both seats share a row and block and, for central seats, the same half as decided
	/// by GetNearbyAislePosition. With four central seats, for example, indices 0 and 1 match each
	/// other but not index 2.
	/// </summary>
	public bool IsSeatUnderLuggage(Seat nearSeat, Seat initialSeat)
	{
		return nearSeat.row == initialSeat.row
			&& nearSeat.columnBlock == initialSeat.columnBlock
			&& (nearSeat.columnBlock != SeatColumnBlockType.Central
				|| (IsSeatCloserToRight(nearSeat) == IsSeatCloserToRight(initialSeat)));
	}

	/// <summary>
	/// For side blocks the result follows GetNearbyAislePosition, so a right-block seat counts as
	/// closer to the right only in rows with central seats; in a single-aisle row, both this and
	/// IsSeatCloserToLeft are false.
	/// </summary>
	public bool IsSeatCloserToRight(Seat currentSeat)
	{
		int rowIndex = FindSeatRowIndex(currentSeat.row);
		return GetNearbyAislePosition(currentSeat, rowIndex) == Aisle.AislePosition.Right;
	}

	public bool IsSeatCloserToLeft(Seat currentSeat)
	{
		int rowIndex = FindSeatRowIndex(currentSeat.row);
		return GetNearbyAislePosition(currentSeat, rowIndex) == Aisle.AislePosition.Left;
	}
}

/// <summary>
/// One seat bound to its scene object; free starts true and is flipped by Person.AssignSeat.
/// </summary>
[Serializable]
public class Seat
{
	public GameObject gameObject;
	public int row;
	public SeatColumnType column;
	public bool free;
	public SeatColumnBlockType columnBlock;

	public Seat(GameObject gameObject, int row, SeatColumnType column, SeatColumnBlockType columnBlock)
	{
		this.gameObject = gameObject;
		this.row = row;
		this.column = column;
		this.free = true;
		this.columnBlock = columnBlock;
	}
}

[Serializable]
public class SeatRow
{
	public int rowNumber;
	public SeatClassType seatClass;
	public Seat[] leftSeats;
	public Seat[] centralSeats;
	public Seat[] rightSeats;
	public float distanceFromPrevious;

	/// <summary>
	/// The seat arrays start with null entries, which InitSeats fills in the order the seat map
	/// lists them.
	/// </summary>
	public SeatRow(int rowNumber, SeatClassType seatClass, int leftSeatsCount, int centralSeatsCount, int rightSeatsCount, float distanceFromPrevious)
	{
		this.rowNumber = rowNumber;
		this.seatClass = seatClass;
		this.leftSeats = new Seat[leftSeatsCount];
		this.centralSeats = new Seat[centralSeatsCount];
		this.rightSeats = new Seat[rightSeatsCount];
		this.distanceFromPrevious = distanceFromPrevious;
	}
}
