/*
 * Runs xUnit tests against a live database that TestDB opens. They check that billing, detail,
 * node and other-line rows round-trip their values, that an owner billing packs a cost move into
 * BillingCD, and that detail rows still read correctly from the older columns. DeleteMonth is
 * checked for the per-table counts it returns and for what it removes and leaves in place,
 * including a rollback when another session holds a lock. Unique months keep the tests' rows
 * apart.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class BillingTests
    {
        /// <summary>
        /// Sets only OwnerID and UsageMonth; every other field keeps the value it gets at
        /// construction.
        /// </summary>
        private static TBLMonthlyOwnerBilling InsertBilling(DBConnectionBase inConnection, string inMonth)
        {
            TBLMonthlyOwnerBilling l_Billing = new TBLMonthlyOwnerBilling();
            l_Billing.OwnerID = "OWNER";
            l_Billing.UsageMonth = inMonth;
            l_Billing.Insert(inConnection);
            return l_Billing;
        }

        /// <summary>
        /// Each call adds one row to each of U12T, U13T and U14T under the given billing.
        /// </summary>
        private static TBLMonthlyBillingDetail InsertDetail(DBConnectionBase inConnection, TBLMonthlyOwnerBilling inBilling)
        {
            TBLMonthlyBillingDetail l_Detail = new TBLMonthlyBillingDetail();
            l_Detail.MonthlyOwnerBillingID = inBilling.MonthlyOwnerBillingID;
            l_Detail.Insert(inConnection);
            TBLMonthlyBillingNode l_Node = new TBLMonthlyBillingNode();
            l_Node.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
            l_Node.Insert(inConnection);
            TBLMonthlyBillingOther l_Other = new TBLMonthlyBillingOther();
            l_Other.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
            l_Other.Insert(inConnection);
            return l_Detail;
        }

        [Fact]
        public void OwnerBillingKeepsItsCostMoveInBillingCD()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLMonthlyOwnerBilling l_Billing = new TBLMonthlyOwnerBilling();
                l_Billing.OwnerID = "OWNER";
                l_Billing.BillingType = BillingTypeCode.Sales;
                l_Billing.BillingStatus = BillingStatusCode.Confirmed;
                l_Billing.UsageMonth = TestDB.Unique("M");
                l_Billing.TotalBilling = 1234;
                l_Billing.SDELinkType = SDELinkTypeCode.Complete;
                // The values contain a quote, a comma and an apostrophe, so the assertion shows
                // that each one survives packing into BillingCD and the round trip through the
                // database.
                CostMove l_CostMove = new TBLUniversalOwner().CostMove;
                l_CostMove.DepartmentName = "経理\"部\"";
                l_CostMove.DestinationNumber = "D,1";
                l_CostMove.CostCenterNumber = "C'1";
                l_Billing.SetCostMove(l_CostMove);
                l_Billing.Insert(l_Connection);

                TBLMonthlyOwnerBilling l_Read = TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(l_Billing.MonthlyOwnerBillingID, l_Connection);
                Assert.Equal(BillingTypeCode.Sales, l_Read.BillingType);
                Assert.Equal(BillingStatusCode.Confirmed, l_Read.BillingStatus);
                Assert.Equal(1234, l_Read.TotalBilling);
                Assert.Equal(SDELinkTypeCode.Complete, l_Read.SDELinkType);
                Assert.True(l_Read.GetCostMove().Same(false, "経理\"部\"", "D,1", "C'1"));

                // A disabled cost move is written as "#costmove" alone and reads back disabled,
                // with all three text fields empty.
                l_CostMove.Disable = true;
                l_Read.SetCostMove(l_CostMove);
                Assert.Equal("#costmove", l_Read.BillingCD);
                Assert.True(l_Read.GetCostMove().Same(true, string.Empty, string.Empty, string.Empty));

                // A BillingCD that SetCostMove did not write reads back as an enabled cost move,
                // with the whole code as its DestinationNumber.
                l_Read.BillingCD = "PLAIN-CODE";
                Assert.True(l_Read.GetCostMove().Same(false, string.Empty, "PLAIN-CODE", string.Empty));
            }
        }

        [Fact]
        public void DetailNodeAndOtherLineAreWrittenReadAndRefreshed()
        {
            // The two connections act as two sessions for the refresh check further down.
            using (BCLDBConnect l_Connection = TestDB.Open())
            using (BCLDBConnect l_Second = TestDB.Open())
            {
                // The detail text carries a comma, quotes, an apostrophe and a backslash; with
                // OtherLink, the NodeID that is read back is empty.
                TBLMonthlyBillingDetail l_Detail = new TBLMonthlyBillingDetail();
                l_Detail.MonthlyOwnerBillingID = "BILLING";
                l_Detail.BillingAppType = BillingAppTypeCode.Monitor_SendCommand;
                l_Detail.BillingName = "名前, \"1\"";
                l_Detail.Remarks = "備考'\\";
                l_Detail.DetailLinkType = TBLMonthlyBillingDetail.DetailLinkTypeCode.OtherLink;
                l_Detail.Insert(l_Connection);

                TBLMonthlyBillingDetail l_ReadDetail = TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetail(l_Detail.MonthlyBillingDetailID, l_Connection);
                Assert.Equal("BILLING", l_ReadDetail.MonthlyOwnerBillingID);
                Assert.Equal(BillingAppTypeCode.Monitor_SendCommand, l_ReadDetail.BillingAppType);
                Assert.Equal("名前, \"1\"", l_ReadDetail.BillingName);
                Assert.Equal("備考'\\", l_ReadDetail.Remarks);
                Assert.Equal(string.Empty, l_ReadDetail.NodeID);
                Assert.Equal(TBLMonthlyBillingDetail.DetailLinkTypeCode.OtherLink, l_ReadDetail.DetailLinkType);

                TBLMonthlyBillingNode l_Node = new TBLMonthlyBillingNode();
                l_Node.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
                l_Node.BillingNodeType = BillingNodeTypeCode.EndpointWatch;
                l_Node.Billing = 300;
                l_Node.NodeCD_Sort = "N-1";
                l_Node.Insert(l_Connection);
                TBLMonthlyBillingNode l_ReadNode = TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(l_Node.MonthlyBillingNodeID, l_Connection);
                Assert.Equal(BillingNodeTypeCode.EndpointWatch, l_ReadNode.BillingNodeType);
                Assert.Equal(300, l_ReadNode.Billing);
                Assert.Equal("N-1", l_ReadNode.NodeCD_Sort);

                // The second session's update raises the stored count, so the first object's
                // RefreshWithCheck returns false; Refresh then loads 400, and a second check
                // returns true.
                TBLMonthlyBillingNode l_Changed = TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(l_Node.MonthlyBillingNodeID, l_Second);
                l_Changed.Billing = 400;
                l_Changed.Update(l_Second);
                Assert.False(l_Node.RefreshWithCheck(l_Connection));
                l_Node.Refresh(l_Connection);
                Assert.Equal(400, l_Node.Billing);
                Assert.True(l_Node.RefreshWithCheck(l_Connection));

                // The other line's Billing is set explicitly to 1500 × 3 = 4500, and each column
                // is checked after the read.
                TBLMonthlyBillingOther l_Other = new TBLMonthlyBillingOther();
                l_Other.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
                l_Other.DetailName = "作業";
                l_Other.Remarks = "r";
                l_Other.UnitPrice = 1500;
                l_Other.UnitName = "時間";
                l_Other.Quantity = 3;
                l_Other.Memo = "m";
                l_Other.Billing = 4500;
                l_Other.SortKey = "01";
                l_Other.Insert(l_Connection);
                TBLMonthlyBillingOther l_ReadOther = TBLMonthlyBillingOther.GetTBLMonthlyBillingOther(l_Other.MonthlyBillingOtherID, l_Connection);
                Assert.Equal("作業", l_ReadOther.DetailName);
                Assert.Equal(1500, l_ReadOther.UnitPrice);
                Assert.Equal("時間", l_ReadOther.UnitName);
                Assert.Equal(3, l_ReadOther.Quantity);
                Assert.Equal("m", l_ReadOther.Memo);
                Assert.Equal(4500, l_ReadOther.Billing);
                Assert.Equal("01", l_ReadOther.SortKey);
            }
        }

        [Fact]
        public void OlderDetailRowsFallBackToTheOlderColumnsAndTheAppType()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                TBLMonthlyBillingDetail l_Empty = new TBLMonthlyBillingDetail();
                l_Empty.BillingAppType = BillingAppTypeCode.Monitor_Node;
                l_Empty.Insert(l_Connection);
                // The raw UPDATE writes the older columns and leaves Information empty; the read
                // falls back to those columns and reports DetailLinkTypeCode.None.
                TestDB.Execute("UPDATE U12T SET U12101 = @p0, U12102 = @p1, U12200 = @p2 WHERE U12000 = @p3",
                    "旧名", "旧備考", string.Empty, l_Empty.MonthlyBillingDetailID);
                TBLMonthlyBillingDetail l_Read = TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetail(l_Empty.MonthlyBillingDetailID, l_Connection);
                Assert.Equal("旧名", l_Read.BillingName);
                Assert.Equal("旧備考", l_Read.Remarks);
                Assert.Equal(TBLMonthlyBillingDetail.DetailLinkTypeCode.None, l_Read.DetailLinkType);

                // Slot 0 of the three-slot BSTRX carries the name and slot 2 the node ID; reading
                // it back gives both values and NodeLink.
                BSTRX l_Three = new BSTRX(3);
                l_Three[0] = "名前";
                l_Three[2] = "NODE-9";
                TestDB.Execute("UPDATE U12T SET U12200 = @p0 WHERE U12000 = @p1", l_Three.Base64Extension, l_Empty.MonthlyBillingDetailID);
                l_Read = TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetail(l_Empty.MonthlyBillingDetailID, l_Connection);
                Assert.Equal("名前", l_Read.BillingName);
                Assert.Equal("NODE-9", l_Read.NodeID);
                Assert.Equal(TBLMonthlyBillingDetail.DetailLinkTypeCode.NodeLink, l_Read.DetailLinkType);
            }
        }

        [Fact]
        public void DeleteMonthDeletesTheMonthAndCountsWhatItDeleted()
        {
            using (BCLDBConnect l_Connection = TestDB.Open())
            {
                // A unique month keeps rows from other tests out of the counts.
                string l_Month = TestDB.Unique("M");
                TBLMonthlyOwnerBilling l_First = InsertBilling(l_Connection, l_Month);
                InsertDetail(l_Connection, l_First);
                InsertDetail(l_Connection, l_First);
                InsertBilling(l_Connection, l_Month);
                TBLMonthlyOwnerBilling l_Kept = InsertBilling(l_Connection, TestDB.Unique("M"));
                TBLMonthlyBillingDetail l_KeptDetail = InsertDetail(l_Connection, l_Kept);

                int l_U11T, l_U12T, l_U13T, l_U14T;
                // Two billings are in the month, the first with two details and the second with
                // none, so U11T gives 2, U12T 2, and U13T and U14T 2 each, one per detail.
                Assert.True(TBLMonthlyOwnerBilling.DeleteMonth(l_Connection, l_Month, out l_U11T, out l_U12T, out l_U13T, out l_U14T));
                Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { l_U11T, l_U12T, l_U13T, l_U14T });
                // DeleteMonth leaves no transaction open after it succeeds.
                Assert.False(l_Connection.InTransaction);
                Assert.Empty(TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBillings("Select * From U11T Where U11201 = " + DBTableSQLBase.SetDBString(l_Month), l_Connection));
                Assert.Empty(TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetails("Select * From U12T Where U12001 = " + DBTableSQLBase.SetDBString(l_First.MonthlyOwnerBillingID), l_Connection));
                Assert.NotNull(TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(l_Kept.MonthlyOwnerBillingID, l_Connection));
                // The billing in the other month keeps its detail and its other line.
                Assert.Single(TBLMonthlyBillingOther.GetTBLMonthlyBillingOthers("Select * From U14T Where U14001 = " + DBTableSQLBase.SetDBString(l_KeptDetail.MonthlyBillingDetailID), l_Connection));

                // A second call finds nothing, so it returns false with every count at zero.
                Assert.False(TBLMonthlyOwnerBilling.DeleteMonth(l_Connection, l_Month, out l_U11T, out l_U12T, out l_U13T, out l_U14T));
                Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { l_U11T, l_U12T, l_U13T, l_U14T });

                // Another session holds the other line, so its delete fails after the node's:
                // the owner's transaction is rolled back and the node row is back.
                string l_Failing = TestDB.Unique("M");
                string l_DetailID = InsertDetail(l_Connection, InsertBilling(l_Connection, l_Failing)).MonthlyBillingDetailID;
                using (BCLDBConnect l_Holder = TestDB.Open())
                {
                    l_Holder.BeginTransaction();
                    TBLMonthlyBillingOther.GetTBLMonthlyBillingOthers("Select * From U14T with (UPDLOCK) Where U14001 = " + DBTableSQLBase.SetDBString(l_DetailID), l_Holder);
                    // The deleting connection waits one second for a lock, so the blocked delete
                    // fails quickly instead of hanging.
                    DBTableSQLBase.ExecuteNonQuery("SET SESSION innodb_lock_wait_timeout = 1", l_Connection);
                    Assert.ThrowsAny<System.Exception>(() => TBLMonthlyOwnerBilling.DeleteMonth(l_Connection, l_Failing, out l_U11T, out l_U12T, out l_U13T, out l_U14T));
                    // The failure leaves no transaction open on the deleting connection.
                    Assert.False(l_Connection.InTransaction);
                }
                // The count is taken through TestDB after the holder has been disposed.
                Assert.Equal(1L, System.Convert.ToInt64(TestDB.Scalar("SELECT COUNT(*) FROM U13T WHERE U13001 = @p0", l_DetailID)));
            }
        }
    }
}
