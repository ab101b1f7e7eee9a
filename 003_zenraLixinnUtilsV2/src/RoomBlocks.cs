/*
 * Keeps a table of RoomBlock objects keyed by int; RoomBlock.SaveRoomBlocks iterates this table
 * and looks blocks up by key. Setting an existing key replaces its block, and a lookup of a
 * missing key returns null.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for RoomBlocks.
	/// </summary>
	public class RoomBlocks
	{
		/// <summary>
		/// Created eagerly, but the public setter can replace it with null. setRoomBlockObject and
		/// clearHashTable handle that case; checkKeyTypeExists and removeRoomBlockObjectkeyType
		/// need a non-null table.
		/// </summary>
		private Hashtable htRoomBlockObjects = new Hashtable();

		
		#region Constructors
        public RoomBlocks()
        {
        }
		#endregion

		#region Properties
		/// <summary>
		/// It will be used to store Room Block Objects
		/// </summary>
		public Hashtable HtRoomBlockObjects
		{
			get{return htRoomBlockObjects;}
			set{htRoomBlockObjects = value;}
		}
		#endregion

		#region Methods
		#region Hashtable methods for Room Block Objects
		/// <summary>
		/// Removing first avoids the ArgumentException that Hashtable.Add raises on a duplicate
		/// key, so the latest block for a key wins.
		/// </summary>
		public void setRoomBlockObject(int keyType, RoomBlock roomBlockObject) 
		{
			//Remove Room Block Object, if exists
			if(htRoomBlockObjects == null)
			{
				htRoomBlockObjects = new Hashtable();
			}
			if(htRoomBlockObjects.ContainsKey(keyType))
			{
				htRoomBlockObjects.Remove(keyType);
			}

			// Add new Object
			htRoomBlockObjects.Add(keyType,roomBlockObject);

		}
		
		public RoomBlock getRoomBlockObject(int keyType) 
		{
			if(checkKeyTypeExists(keyType))
			{
				return (RoomBlock)htRoomBlockObjects[keyType];
			}
			// A missing key gives null rather than an exception.
			return null;
		}

		public bool checkKeyTypeExists(int keyType) 
		{
			return htRoomBlockObjects.ContainsKey(keyType);
		}

		public void removeRoomBlockObjectkeyType(int keyType)
		{
			if(htRoomBlockObjects.ContainsKey(keyType))
			{
				htRoomBlockObjects.Remove(keyType);
			}
		}

		public void clearHashTable()
		{
			if(htRoomBlockObjects != null)
			{
				htRoomBlockObjects.Clear();
			}
		}

		#endregion
		#endregion
	}
}
