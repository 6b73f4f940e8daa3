/*
 * Writes one record to each table through the library, reads each one back by its primary key and
 * prints it, then deletes the month's billing. EnsureDatabase runs first so that every later call
 * finds the database. A single timestamp supplies both the run suffix for the codes and the usage
 * month. The inserts run in a fixed order because each later record copies IDs or values from the
 * records before it. The read-back lines show what each table keeps of the values that were
 * written.
 */
using System;
using System.IO;
using lorrevia.com.BCL.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.Example
{
    /// <summary>
    /// Uses the library as a caller would: creates the database when it is not there yet, writes
    /// one record of every table, reads them back, then deletes the month's billing.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Passed to every BCLDBConnect, both for the probe in EnsureDatabase and for the working
        /// connection in Main.
        /// </summary>
        private const string c_AppName = "BCLExample";

        private static void Main()
        {
            // Runs before the working connection opens, so the inserts below find the database; if
            // creating the database throws, the exception leaves Main.
            EnsureDatabase();

            // Every record draws on this one moment: its millisecond text is appended to each
            // code, so a later run writes new codes, and the first six characters of its local
            // date form the usage month shared by the billing row and DeleteMonth.
            UTCDateTime l_Now = UTCDateTime.NowDateTime;
            string l_Run = l_Now.SaveDateTimeWithMillisec;
            string l_Month = l_Now.SaveLocalDate.Substring(0, 6);

            // The using block disposes the connection after DeleteMonth, and also when any insert
            // or read throws.
            using (BCLDBConnect l_Connection = new BCLDBConnect(c_AppName))
            {
                // The department is inserted first because the owner and the billing row both copy
                // its DepartmentID.
                TBLDepartment l_Department = new TBLDepartment();
                l_Department.DepartmentCD = "D-" + l_Run;
                l_Department.DepartmentName = "営業部";
                // The list has an empty middle entry; the printout after the read shows what the
                // stored list keeps of it.
                l_Department.MailAddresses = new[] { "sales@example.com", "", "boss@example.com" };
                l_Department.Insert(l_Connection);

                TBLUniversalOwner l_Owner = new TBLUniversalOwner();
                // The owner ID is derived from the same "OWN-" code that is then set as OwnerCD,
                // so the key and the code come from one value.
                l_Owner.SetOwnerIDFromOwnerCD("OWN-" + l_Run);
                l_Owner.OwnerCD = "OWN-" + l_Run;
                l_Owner.OwnerName = "株式会社サンプル";
                l_Owner.BillingType = BillingTypeCode.Internal;
                l_Owner.DepartmentID = l_Department.DepartmentID;
                l_Owner.OwnerStartTime = l_Now;
                // The end time is one year after the start; the owner app below copies it as its
                // own AppEndTime.
                l_Owner.OwnerEndTime = new UTCDateTime(l_Now.DateTime.AddYears(1));
                // The four Update calls fill the cost manager, cost operator, cost move and plan
                // before Insert, so the read-back lines can print them.
                l_Owner.UpdateCostManager("営業部", "山田 太郎", "yamada@example.com", l_Now);
                l_Owner.UpdateCostOperator("（経理部）", "佐藤 花子", "sato@example.com", l_Now);
                l_Owner.UpdateCostMove(false, "経理部", "DEST-01", "CC-100", l_Now);
                l_Owner.UpdateKickerPlan(KickerPlanCode.Plan_B, l_Now);
                l_Owner.Insert(l_Connection);

                TBLOwnerApp l_OwnerApp = new TBLOwnerApp();
                l_OwnerApp.OwnerID = l_Owner.OwnerID;
                l_OwnerApp.AppType = AppTypeCode.BOC;
                // AppOwnerID is a fresh GUID; the hook user below stores the same value.
                l_OwnerApp.AppOwnerID = GUID.GetGUID();
                l_OwnerApp.AppOwnerCD = "APP-" + l_Run;
                l_OwnerApp.AppStartTime = l_Now;
                l_OwnerApp.AppEndTime = l_Owner.OwnerEndTime;
                l_OwnerApp.Insert(l_Connection);

                // The user is built for the new owner; its in-memory Password is compared later
                // with the value read back from the table.
                TBLUser l_User = TBLUser.GetNewEneterpriseAdmin(l_Owner.OwnerID, "admin", "管理者", "s3cret'\\pw", "Admin@Example.com", "初期管理者");
                l_User.PhoneNumber = "+819012345678";
                l_User.Insert(l_Connection);

                // The junction links the owner and the user by the IDs assigned above.
                TBLUserJunction l_UserJunction = new TBLUserJunction();
                l_UserJunction.OwnerID = l_Owner.OwnerID;
                l_UserJunction.UserID = l_User.UserID;
                l_UserJunction.Insert(l_Connection);

                TBLHookUser l_HookUser = new TBLHookUser();
                l_HookUser.PrimaryOwnerID = l_Owner.OwnerID;
                l_HookUser.UserID = l_User.UserID;
                l_HookUser.AppOwnerID = l_OwnerApp.AppOwnerID;
                l_HookUser.NodeID = "NODE-01";
                l_HookUser.NotificationCD = "N-01";
                l_HookUser.NotificationType = TBLHookUser.NotificationTypeCode.Warning;
                l_HookUser.HookName = "監視通知";
                l_HookUser.UseAnalyze_MailSubject = true;
                l_HookUser.Insert(l_Connection);

                // The billing row copies department, owner, billing type and cost move from the
                // records above; its UsageMonth is the run's month, so the DeleteMonth call at the
                // end finds it.
                TBLMonthlyOwnerBilling l_Billing = new TBLMonthlyOwnerBilling();
                l_Billing.DepartmentID = l_Department.DepartmentID;
                l_Billing.OwnerID = l_Owner.OwnerID;
                l_Billing.BillingType = l_Owner.BillingType;
                l_Billing.SetCostMove(l_Owner.CostMove);
                l_Billing.BillingStatus = BillingStatusCode.PreConfirmed;
                l_Billing.UsageMonth = l_Month;
                l_Billing.TotalBilling = 12000;
                l_Billing.Insert(l_Connection);

                // The detail, node and other line are chained by MonthlyBillingDetailID, which the
                // detail object already holds when it is constructed, before its Insert.
                TBLMonthlyBillingDetail l_Detail = new TBLMonthlyBillingDetail();
                l_Detail.MonthlyOwnerBillingID = l_Billing.MonthlyOwnerBillingID;
                l_Detail.BillingAppType = BillingAppTypeCode.Monitor_Node;
                l_Detail.BillingName = "監視ノード";
                l_Detail.Remarks = "2 台";
                l_Detail.DetailLinkType = TBLMonthlyBillingDetail.DetailLinkTypeCode.NodeLink;
                l_Detail.Insert(l_Connection);

                TBLMonthlyBillingNode l_Node = new TBLMonthlyBillingNode();
                l_Node.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
                l_Node.BillingNodeType = BillingNodeTypeCode.Agent;
                l_Node.Billing = 5000;
                l_Node.NodeCD_Sort = "N001";
                l_Node.Insert(l_Connection);

                TBLMonthlyBillingOther l_Other = new TBLMonthlyBillingOther();
                l_Other.MonthlyBillingDetailID = l_Detail.MonthlyBillingDetailID;
                l_Other.DetailName = "初期設定";
                l_Other.UnitPrice = 3500;
                l_Other.UnitName = "件";
                l_Other.Quantity = 2;
                // Billing is set explicitly to 3500 × 2 = 7000, the value that appears after "="
                // in the printout.
                l_Other.Billing = 7000;
                l_Other.SortKey = "001";
                l_Other.Insert(l_Connection);

                // Each record is read back by its own key on the same connection, so each printed
                // line shows what one table round-trips.
                TBLDepartment l_DepartmentRead = TBLDepartment.GetTBLDepartment(l_Department.DepartmentID, l_Connection);
                Console.WriteLine("Department   {0} {1} mail [{2}]", l_DepartmentRead.DepartmentCD, l_DepartmentRead.DepartmentName, string.Join(", ", l_DepartmentRead.MailAddresses));

                TBLUniversalOwner l_OwnerRead = TBLUniversalOwner.GetTBLUniversalOwner(l_Owner.OwnerID, l_Connection);
                Console.WriteLine("Owner        {0} {1} {2} attribute {3} API {4} phone {5}", l_OwnerRead.OwnerCD, l_OwnerRead.OwnerName, l_OwnerRead.BillingType, l_OwnerRead.PrimaryOwnerAttributeCD, l_OwnerRead.AllowAPI, l_OwnerRead.AllowPhoneEntry);
                Console.WriteLine("  cost       manager {0}, operator {1}", l_OwnerRead.CostPerson_Manager.EditPersonName(), l_OwnerRead.CostPerson_Operator.EditPersonName());
                Console.WriteLine("  cost move  {0} / {1} / {2}, plan {3}", l_OwnerRead.CostMove.DepartmentName, l_OwnerRead.CostMove.DestinationNumber, l_OwnerRead.CostMove.CostCenterNumber, l_OwnerRead.KickerPlan);

                TBLOwnerApp l_OwnerAppRead = TBLOwnerApp.GetTBLOwnerApp(l_OwnerApp.OwnerAppID, l_Connection);
                Console.WriteLine("Owner app    {0} {1} until {2:yyyy-MM-dd}", l_OwnerAppRead.AppOwnerCD, l_OwnerAppRead.AppType, l_OwnerAppRead.AppEndTime.DateTime);

                TBLUser l_UserRead = TBLUser.GetTBLUser(l_User.UserID, l_Connection);
                // "password kept" prints True only when the password read back equals the value
                // held by the user object that was inserted.
                Console.WriteLine("User         {0} {1} {2} role {3} enabled {4} password kept {5} phone {6}", l_UserRead.UserCD, l_UserRead.UserName, l_UserRead.MailAddr, l_UserRead.UserRoleType, l_UserRead.Enable, l_UserRead.Password == l_User.Password, l_UserRead.EditPhoneNumber(true));

                TBLUserJunction l_UserJunctionRead = TBLUserJunction.GetTBLUserJunction(l_UserJunction.UserJunctionID, l_Connection);
                Console.WriteLine("Junction     owner {0} user {1}", l_UserJunctionRead.OwnerID, l_UserJunctionRead.UserID);

                TBLHookUser l_HookUserRead = TBLHookUser.GetTBLHookUser(l_HookUser.HookID, l_Connection);
                Console.WriteLine("Hook user    {0} {1} {2} node {3} mail subject {4}", l_HookUserRead.NotificationCD, l_HookUserRead.NotificationType, l_HookUserRead.HookName, l_HookUserRead.NodeID, l_HookUserRead.UseAnalyze_MailSubject);

                TBLMonthlyOwnerBilling l_BillingRead = TBLMonthlyOwnerBilling.GetTBLMonthlyOwnerBilling(l_Billing.MonthlyOwnerBillingID, l_Connection);
                // The cost move is rebuilt from the stored billing row through GetCostMove, not
                // taken from the owner object.
                CostMove l_BillingCostMove = l_BillingRead.GetCostMove();
                Console.WriteLine("Billing      {0} {1} total {2} cost move {3} / {4}", l_BillingRead.UsageMonth, l_BillingRead.BillingStatus, l_BillingRead.TotalBilling, l_BillingCostMove.DepartmentName, l_BillingCostMove.CostCenterNumber);

                TBLMonthlyBillingDetail l_DetailRead = TBLMonthlyBillingDetail.GetTBLMonthlyBillingDetail(l_Detail.MonthlyBillingDetailID, l_Connection);
                Console.WriteLine("  detail     {0} {1} {2} {3}", l_DetailRead.BillingName, l_DetailRead.Remarks, l_DetailRead.BillingAppType, l_DetailRead.DetailLinkType);

                TBLMonthlyBillingNode l_NodeRead = TBLMonthlyBillingNode.GetTBLMonthlyBillingNode(l_Node.MonthlyBillingNodeID, l_Connection);
                Console.WriteLine("  node       {0} {1} {2}", l_NodeRead.NodeCD_Sort, l_NodeRead.BillingNodeType, l_NodeRead.Billing);

                TBLMonthlyBillingOther l_OtherRead = TBLMonthlyBillingOther.GetTBLMonthlyBillingOther(l_Other.MonthlyBillingOtherID, l_Connection);
                Console.WriteLine("  other      {0} {1} x {2}{3} = {4}", l_OtherRead.DetailName, l_OtherRead.UnitPrice, l_OtherRead.Quantity, l_OtherRead.UnitName, l_OtherRead.Billing);

                int l_U11T, l_U12T, l_U13T, l_U14T;
                // DeleteMonth reports through the out values how many rows it removed from U11T,
                // U12T, U13T and U14T; when no other rows share the month, this run gives 1, 1, 1,
                // 1 and returns true.
                bool l_Deleted = TBLMonthlyOwnerBilling.DeleteMonth(l_Connection, l_Month, out l_U11T, out l_U12T, out l_U13T, out l_U14T);
                Console.WriteLine("DeleteMonth  {0}: {1} U11T={2} U12T={3} U13T={4} U14T={5}", l_Month, l_Deleted, l_U11T, l_U12T, l_U13T, l_U14T);
            }
        }

        /// <summary>Creates the database with BCLDBCreateClass when the login can't reach it.</summary>
        private static void EnsureDatabase()
        {
            // The probe opens a connection and disposes it at once; reaching the return means the
            // database is reachable and nothing is created.
            try
            {
                using (new BCLDBConnect(c_AppName))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception while opening is treated as a missing database; its message is
                // printed with the database name.
                Console.WriteLine("Creating database {0} ({1})", INIBCLDB.DBName, ex.Message);
            }
            // CreateDB is given the Data folder under the application's base directory.
            BCLDBCreateClass.CreateDB(Path.Combine(AppContext.BaseDirectory, "Data"));
        }
    }
}
