/*
 * Maps rows of the U12T table to billing detail records whose name, remarks, node ID and link type
 * are packed into one Information string with BSTRX in Base64Extension style. SetValue unpacks
 * that string into the properties, GetValue packs them back as four items, and ClearValue resets
 * them to empty defaults. The static readers run a select through the base GetTBL with Creator as
 * the record factory. They then copy every result into an array, or return the single matching
 * record. The WithLock readers need an open transaction on the connection and add an update lock
 * to the select.
 */
using System.Collections.Generic;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
	public class TBLMonthlyBillingDetail : TBLMonthlyBillingDetail_Base
	{
		public TBLMonthlyBillingDetail()
		{
		}

		public TBLMonthlyBillingDetail(DBReaderBase inReader)
			: base(inReader)
		{
		}

		public string				BillingName	{ get; set; }
		public string				Remarks	{ get; set; }
		/// <summary>
		/// The private setter means outside code cannot set NodeID; it changes only through
		/// SetValue and ClearValue here.
		/// </summary>
		public string				NodeID	{ get; private set; }
		public DetailLinkTypeCode	DetailLinkType	{ get; set; }
		
		protected override void ClearValue()
		{
			BillingName = string.Empty;
			Remarks = string.Empty;
			NodeID = string.Empty;
			DetailLinkType = DetailLinkTypeCode.None;
		}

		protected override void SetValue()
		{
			// With no packed string, the name and remarks come from the base fields m_BillingName
			// and m_Remarks, and the node and link type fall back to their empty defaults.
			if (string.IsNullOrEmpty(Information))
			{
				BillingName = this.m_BillingName;
				Remarks = this.m_Remarks;
				NodeID = string.Empty;
				DetailLinkType = DetailLinkTypeCode.None;
				return;
			}

			BSTRX tString = new BSTRX(Information, BSTRX.StringStyle.Base64Extension);
			BillingName = tString[0];
			Remarks = tString[1];
			// A string packed with only two items leaves NodeID empty instead of reading past the
			// end.
			if (tString.Items.Length < 3) NodeID = string.Empty;
			else NodeID = tString[2];

			// With fewer than four items the link type is not stored, so it is inferred. For
			// example, three items on a Monitor_Node record give NodeID from item 2 and
			// DetailLinkType NodeLink, while any other app type gives None.
			if (tString.Items.Length < 4)
			{
				if (BillingAppType == BillingAppTypeCode.Monitor_Node)
				{
					DetailLinkType = DetailLinkTypeCode.NodeLink;
				}
				else
				{
					DetailLinkType = DetailLinkTypeCode.None;
				}
				return;
			}

			// int.Parse throws on text that is not an integer. The cast accepts any integer, even
			// one that matches no DetailLinkTypeCode member.
			DetailLinkType = (DetailLinkTypeCode)int.Parse(tString[3]);
		}

		protected override void GetValue()
		{
			// GetValue always writes all four items, so a record packed here reads back through
			// SetValue's four-item path with its link type kept.
			BSTRX tString = new BSTRX(4);
			tString[0] = BillingName;
			tString[1] = Remarks;
			tString[2] = NodeID;
			tString[3] = ((int)DetailLinkType).ToString();
			this.Information = tString.Base64Extension;
		}

		public static TBLMonthlyBillingDetail[] GetTBLMonthlyBillingDetails(string inSelect, DBConnectionBase inConnection)
		{
			return doGetTBLMonthlyBillingDetails(TBLMonthlyBillingDetail.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		public static TBLMonthlyBillingDetail[] GetTBLMonthlyBillingDetails(string inSelect, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLMonthlyBillingDetails(TBLMonthlyBillingDetail.GetTBL(inSelect, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		public static TBLMonthlyBillingDetail GetTBLMonthlyBillingDetail(string inPrimaryKey, DBConnectionBase inConnection)
		{
			return doGetTBLMonthlyBillingDetail(TBLMonthlyBillingDetail.GetTBL(string.Format("Select * From {0} Where {1} = {2}", "U12T", "U12000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		public static TBLMonthlyBillingDetail GetTBLMonthlyBillingDetail(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLMonthlyBillingDetail(TBLMonthlyBillingDetail.GetTBL(string.Format("Select * From {0} Where {1} = {2}", "U12T", "U12000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		public static TBLMonthlyBillingDetail GetTBLMonthlyBillingDetailWithLock(string inPrimaryKey, DBConnectionBase inConnection)
		{
			// UPDLOCK holds its lock only until the transaction ends, so these readers refuse to
			// run outside one and throw DBUserException instead.
			if (!inConnection.InTransaction) throw new DBUserException("Transaction Error");
			return doGetTBLMonthlyBillingDetail(TBLMonthlyBillingDetail.GetTBL(string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U12T", "U12000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		public static TBLMonthlyBillingDetail GetTBLMonthlyBillingDetailWithLock(string inPrimaryKey, DBConnectionBase inConnection, int inCommandTimeout)
		{
			if (!inConnection.InTransaction) throw new DBUserException("Transaction Error");
			return doGetTBLMonthlyBillingDetail(TBLMonthlyBillingDetail.GetTBL(string.Format("Select * From {0} with (UPDLOCK) Where {1} = {2}", "U12T", "U12000", SetDBString(inPrimaryKey)), inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		public static TBLMonthlyBillingDetail[] GetTBLMonthlyBillingDetailsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection)
		{
			return doGetTBLMonthlyBillingDetails(TBLMonthlyBillingDetail.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator)));
		}

		public static TBLMonthlyBillingDetail[] GetTBLMonthlyBillingDetailsPage(string inSelect, int inRowNumber, int inOffset, DBConnectionBase inConnection, int inCommandTimeout)
		{
			return doGetTBLMonthlyBillingDetails(TBLMonthlyBillingDetail.GetTBL(inSelect, inRowNumber, inOffset, inConnection, new DBTableBase.NewObjectDelegate(Creator), inCommandTimeout));
		}

		private static TBLMonthlyBillingDetail[]doGetTBLMonthlyBillingDetails(DBTableBase[] inTableBases)
		{
			List<TBLMonthlyBillingDetail> tTBLMonthlyBillingDetails = new List<TBLMonthlyBillingDetail>();
			// Each element is cast to TBLMonthlyBillingDetail, which holds because Creator is the
			// factory handed to GetTBL.
			foreach (TBLMonthlyBillingDetail tRecord in inTableBases)
			{
				tTBLMonthlyBillingDetails.Add(tRecord);
			}
			return tTBLMonthlyBillingDetails.ToArray();
		}

		private static TBLMonthlyBillingDetail doGetTBLMonthlyBillingDetail(DBTableBase[] inTableBases)
		{
			// Zero rows and more than one row both give null, so a caller cannot tell a missing
			// key from a duplicate.
			if (inTableBases.Length == 1) return (TBLMonthlyBillingDetail)inTableBases[0];
			return null;
		}

		private static TBLMonthlyBillingDetail Creator(DBReaderBase inReader)
		{
			return new TBLMonthlyBillingDetail(inReader);
		}
		
		/// <summary>
		/// The packed string stores these values in their integer form: 0, 100 or 200.
		/// </summary>
		public enum DetailLinkTypeCode
		{
			None = 0,
			NodeLink = 100,
			OtherLink = 200,
		}
	}
}
