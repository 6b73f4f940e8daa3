/*
 * Maps one row of table U22T onto properties and builds the INSERT, UPDATE and DELETE text for
 * DBTableSQL. Each constructor registers the builders and hooks, clears the record, and may then
 * load from a reader or an encoded string. Each builder calls GetValue first and saves the count
 * and times for RecoverMethod. UPDATE and DELETE match the row only while the stored count equals
 * that saved value. The Refresh methods fetch the row again through TBLHookUser's static getters
 * and copy it in. The key and the timing properties have private setters, so only this class
 * changes them.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
	public class TBLHookUser_Base : DBTableSQL
	{
		private int m_RecoverUpCount;
		private UTCDateTime m_RecoverCreateDate;
		private UTCDateTime m_RecoverUpDateDate;

		public TBLHookUser_Base()
		{
			SetInterface(new DBTableBase.DBCallBackDelegate(InsertSQL),
							new DBTableBase.DBCallBackDelegate(UpdateSQL),
							new DBTableBase.DBCallBackDelegate(DeleteSQL),
							new DBTableBase.ClearCallBackDelegate(ClearRecord),
							new DBTableBase.RecoverCallBackDelegate(RecoverMethod));
			Clear();
		}
		
		public TBLHookUser_Base(DBReaderBase inReader)
			: base(inReader)
		{
			SetInterface(new DBTableBase.DBCallBackDelegate(InsertSQL),
							new DBTableBase.DBCallBackDelegate(UpdateSQL),
							new DBTableBase.DBCallBackDelegate(DeleteSQL),
							new DBTableBase.ClearCallBackDelegate(ClearRecord),
							new DBTableBase.RecoverCallBackDelegate(RecoverMethod));
			Clear();
			SetRecord(inReader);
		}
		
		protected virtual void ClearRecord()
		{
			
			// Each cleared record gets a new GUID as its key; HookID has no public setter, so this
			// method, SetRecord and SetRefresh are the only places that set it.
			HookID = GUID.GetGUID();
			PrimaryOwnerID = string.Empty;
			UserID = string.Empty;
			AppOwnerID = string.Empty;
			NodeID = string.Empty;

			// Information
			Information = string.Empty;

			// CreateTime
			CreateTime = UTCDateTime.InitialDateTime;
			// UpdateTime
			UpdateTime = UTCDateTime.InitialDateTime;
			UpdateCount = 0;

			// Runs after the base fields are reset, so subclass defaults such as the unpacked
			// settings come last.
			ClearValue();
		}

		protected virtual string InsertSQL()
		{
			GetValue();
			m_RecoverUpCount = UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);

			// CreateTime and UpdateTime
			CreateTime = UTCDateTime.NowDateTime;
			// Creation and update times get the same instant, and the count stays as it is, 0
			// after a clear.
			UpdateTime = new UTCDateTime(CreateTime.DateTime);

			// Information is written as plain text through SetDBString, holding whatever GetValue
			// last packed into it.
			return "INSERT INTO U22T (U22000,U22100,U22110,U22120,U22130,U22900,U22901,U22902,U22903) VALUES (" +
				SetDBString(HookID) + "," +
				SetDBString(PrimaryOwnerID) + "," +
				SetDBString(UserID) + "," +
				SetDBString(AppOwnerID) + "," +
				SetDBString(NodeID) + "," +
				SetDBString(Information) + "," +
				SetDBUTCDateTime(CreateTime) + "," +
				SetDBUTCDateTime(UpdateTime) + "," +
				SetDBInt(UpdateCount) + ")";
		}

		protected virtual string UpdateSQL()
		{
			GetValue();
			m_RecoverUpCount = UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);
			// Example: count 2 in memory gives SET U22903=3 with WHERE U22903 = 2, so a row
			// already raised to 3 by another writer is left alone.
			UpdateCount++;

			// UpdateTime
			UpdateTime = UTCDateTime.NowDateTime;

			return "UPDATE U22T SET U22100=" + SetDBString(PrimaryOwnerID) + ",U22110=" + SetDBString(UserID) + ",U22120=" + SetDBString(AppOwnerID) + ",U22130=" + SetDBString(NodeID) + ",U22900=" + SetDBString(Information) + ",U22901=" + SetDBUTCDateTime(CreateTime) + ",U22902=" + SetDBUTCDateTime(UpdateTime) + ",U22903=" + SetDBInt(UpdateCount) + " WHERE U22000 = " + SetDBString(HookID) + " AND U22903 = " + SetDBInt(m_RecoverUpCount);
		}

		protected virtual string DeleteSQL()
		{
			GetValue();
			m_RecoverUpCount = UpdateCount;
			m_RecoverCreateDate = new UTCDateTime(CreateTime.DateTime);
			m_RecoverUpDateDate = new UTCDateTime(UpdateTime.DateTime);
			UpdateCount++;

			// Also guarded by the count before the call, so a row changed since it was loaded is
			// not deleted.
			return "DELETE FROM U22T " + " WHERE U22000 = " + SetDBString(HookID) + " AND U22903 = " + SetDBInt(m_RecoverUpCount);
		}

		protected virtual void SetRecord(DBReaderBase inReader)
		{
			HookID = inReader.GetDBString("U22000");
			PrimaryOwnerID = inReader.GetDBString("U22100");
			UserID = inReader.GetDBString("U22110");
			AppOwnerID = inReader.GetDBString("U22120");
			NodeID = inReader.GetDBString("U22130");
			Information = inReader.GetDBString("U22900");
			CreateTime = inReader.GetDBUTCDateTime("U22901");
			UpdateTime = inReader.GetDBUTCDateTime("U22902");
			UpdateCount = inReader.GetDBInt("U22903");
			
			// SetValue runs after Information is filled, so a subclass can unpack its settings
			// from it.
			SetValue();
		}

		protected virtual void SetValue()
		{
		}

		protected virtual void GetValue()
		{
		}

		protected virtual void ClearValue()
		{
		}

		protected virtual void RecoverMethod()
		{
			// Puts back only the count and times saved by the last builder call; the key and the
			// other fields are untouched.
			UpdateCount = m_RecoverUpCount;
			UpdateTime = new UTCDateTime(m_RecoverUpDateDate.DateTime);
			CreateTime = new UTCDateTime(m_RecoverCreateDate.DateTime);
		}		

		public virtual void Refresh(DBConnectionBase inConnection)
		{
			// GetTBLHookUser returns null unless exactly one row matches, and Refresh turns that
			// into an exception.
			TBLHookUser tTBLHookUser = TBLHookUser.GetTBLHookUser(HookID, inConnection);
			if (tTBLHookUser == null) throw new DBUserException("Refresh Error -- Data Not Found");
			SetRefresh(tTBLHookUser);
		}

		public virtual void RefreshWithLock(DBConnectionBase inConnection)
		{
			// GetTBLHookUserWithLock throws DBUserException before reading when the connection has
			// no open transaction.
			TBLHookUser tTBLHookUser = TBLHookUser.GetTBLHookUserWithLock(HookID, inConnection);
			if (tTBLHookUser == null) throw new DBUserException("Refresh Error -- Data Not Found");
			SetRefresh(tTBLHookUser);
		}
		
		public virtual bool RefreshWithCheck(DBConnectionBase inConnection)
		{
			TBLHookUser tTBLHookUser = TBLHookUser.GetTBLHookUser(HookID, inConnection);
			if (tTBLHookUser == null) return false;
			// A different count means the stored row was written after this object last read it,
			// so nothing is copied.
			if (UpdateCount != tTBLHookUser.UpdateCount) return false;
			SetRefresh(tTBLHookUser);
			return true;
		}

		public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection)
		{
			TBLHookUser tTBLHookUser = TBLHookUser.GetTBLHookUserWithLock(HookID, inConnection);
			if (tTBLHookUser == null) return false;
			if (UpdateCount != tTBLHookUser.UpdateCount) return false;
			SetRefresh(tTBLHookUser);
			return true;
		}

		private void SetRefresh(TBLHookUser inTBLHookUser)
		{
			// All nine properties are copied, the key included, and SetValue then unpacks the new
			// Information.
			HookID = inTBLHookUser.HookID;
			PrimaryOwnerID = inTBLHookUser.PrimaryOwnerID;
			UserID = inTBLHookUser.UserID;
			AppOwnerID = inTBLHookUser.AppOwnerID;
			NodeID = inTBLHookUser.NodeID;
			Information = inTBLHookUser.Information;
			CreateTime = inTBLHookUser.CreateTime;
			UpdateTime = inTBLHookUser.UpdateTime;
			UpdateCount = inTBLHookUser.UpdateCount;

			SetValue();
		}
		
		public TBLHookUser_Base(string inEncodedObject)
		{
			SetInterface(new DBTableBase.DBCallBackDelegate(InsertSQL),
							new DBTableBase.DBCallBackDelegate(UpdateSQL),
							new DBTableBase.DBCallBackDelegate(DeleteSQL),
							new DBTableBase.ClearCallBackDelegate(ClearRecord),
							new DBTableBase.RecoverCallBackDelegate(RecoverMethod));
			Clear();
			SetRecord(inEncodedObject);
		}
		
		public virtual string EncodedObject
		{
			get
			{
				return GetRecord();
			}
			set
			{
				SetRecord(value);
			}
		}
		
		private string GetRecord()
		{
			GetValue();

			// Nine slots in this order make up the format; SetRecord(string) reads the same
			// positions.
			BSTRX tString = new BSTRX(9);
			tString[0] = HookID;
			tString[1] = PrimaryOwnerID;
			tString[2] = UserID;
			tString[3] = AppOwnerID;
			tString[4] = NodeID;
			tString[5] = Information;
			tString[6] = CreateTime.SaveDateTimeWithMillisec;
			tString[7] = UpdateTime.SaveDateTimeWithMillisec;
			tString[8] = UpdateCount.ToString();
			return tString.Base64Extension;
		}
		
		private void SetRecord(string inBase64)
		{
			BSTRX tString = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
			HookID = tString[0];
			PrimaryOwnerID = tString[1];
			UserID = tString[2];
			AppOwnerID = tString[3];
			NodeID = tString[4];
			Information = tString[5];
			CreateTime = new UTCDateTime(tString[6]);
			UpdateTime = new UTCDateTime(tString[7]);
			// int.Parse throws FormatException when slot 8 is not a whole number.
			UpdateCount = int.Parse(tString[8]);
			
			SetValue();
		}

		
		// primary key
		public virtual string HookID
		{
			get;
			private set;
		}
		
		public virtual string PrimaryOwnerID
		{
			get;
			set;
		}
		
		public virtual string UserID
		{
			get;
			set;
		}
		
		public virtual string AppOwnerID
		{
			get;
			set;
		}
		
		public virtual string NodeID
		{
			get;
			set;
		}
		
		/// <summary>
		/// Protected, so only this class and its subclasses read or replace the packed settings
		/// string.
		/// </summary>
		protected virtual string Information
		{
			get;
			set;
		}
		
		public virtual UTCDateTime CreateTime
		{
			get;
			private set;
		}
		
		public virtual UTCDateTime UpdateTime
		{
			get;
			private set;
		}
		
		public virtual int UpdateCount
		{
			get;
			private set;
		}
	}
}
