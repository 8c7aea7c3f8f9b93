/*
 * Sets up a Sync Framework SyncAdapter that synchronizes dbo.tbl_car through SQL Server Change
 * Tracking, where anchors are change-tracking version numbers. Construction builds eight
 * parameterized T-SQL commands. Three apply client inserts, updates and deletes to the server. Two
 * read the server's copy of a row when a conflict is found. Three list the server inserts, updates
 * and deletes that fall between the last and new received anchors. The sync runtime fills the
 * @sync_ parameters when each command runs, and most commands raise an error if change-tracking
 * history older than the last received anchor has been cleaned up.
 */
namespace DBSync {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    
    
    /// <summary>
    /// Carries no state of its own: all behaviour is held in the command texts and parameter lists
    /// assigned to the base class, and no connection is set on any command here.
    /// </summary>
    public class tbl_carSyncAdapter : SyncAdapter {
        
        /// <summary>
        /// The whole adapter is ready once this returns; the commands and the table name are only
        /// assigned, not run.
        /// </summary>
        public tbl_carSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            
            // Applies a client insert. CHANGE_TRACKING_CONTEXT stamps the change with the client
            // id, so the enumeration queries below can skip it with SYS_CHANGE_CONTEXT <>
            // @sync_client_id_binary and the row is not sent back to the client that made it.
            // @sync_row_count takes @@rowcount right after the INSERT. The trailing check raises a
            // severity 16 error when the table's minimum valid version is above the last anchor:
            // for example, last anchor 100 and minimum valid version 120 means versions 101 to 119
            // are lost.
            base.InsertCommand = new SqlCommand();
            base.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_car ([ID], [REG_NO], [PASSWORD], [MODEL], [USER_NAME], [INSERT_DATE], [UPDATE_DATE], [REMARK], [STATUS]) VALUES (@ID, @REG_NO, @PASSWORD, @MODEL, @USER_NAME, @INSERT_DATE, @UPDATE_DATE, @REMARK, @STATUS) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_car\') ";
            base.InsertCommand.CommandType = CommandType.Text;
            base.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            base.InsertCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.NVarChar));
            base.InsertCommand.Parameters.Add(new SqlParameter("@REG_NO", SqlDbType.NVarChar));
            base.InsertCommand.Parameters.Add(new SqlParameter("@PASSWORD", SqlDbType.NVarChar));
            base.InsertCommand.Parameters.Add(new SqlParameter("@MODEL", SqlDbType.NVarChar));
            base.InsertCommand.Parameters.Add(new SqlParameter("@USER_NAME", SqlDbType.NVarChar));
            base.InsertCommand.Parameters.Add(new SqlParameter("@INSERT_DATE", SqlDbType.DateTime));
            base.InsertCommand.Parameters.Add(new SqlParameter("@UPDATE_DATE", SqlDbType.DateTime));
            base.InsertCommand.Parameters.Add(new SqlParameter("@REMARK", SqlDbType.VarBinary));
            base.InsertCommand.Parameters.Add(new SqlParameter("@STATUS", SqlDbType.Bit));
            // Output parameter through which the row count of the statement reaches the sync
            // runtime.
            SqlParameter tmpParam80 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            tmpParam80.Direction = ParameterDirection.Output;
            base.InsertCommand.Parameters.Add(tmpParam80);
            // In the insert this anchor is read only by the cleanup check, since there is no
            // existing row version to compare.
            base.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            
            // Deletes a row only when the server copy has not changed behind the client's back.
            // CHANGETABLE(VERSION ...) gives the row's latest tracked version and context. The
            // delete goes ahead if writing is forced, the row has no tracked version, its version
            // is at or below the last anchor, or the last change came from this same client. For
            // example, with anchor 100 and a version of 105 written by another client, no row is
            // deleted and @sync_row_count is 0, which the runtime treats as a conflict.
            base.DeleteCommand = new SqlCommand();
            base.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_car FROM dbo.tbl_car JOIN CHANGETABLE(VERSION dbo.tbl_car, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_car.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@r" +
                "owcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for" +
                " table \'\'%s\'\'. To recover from this error, the client must reinitialize its local " +
                "database and try again\',16,3,N\'dbo.tbl_car\') ";
            base.DeleteCommand.CommandType = CommandType.Text;
            base.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            base.DeleteCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.NVarChar));
            // Set to 1 to skip the version guard, so the client's change is written regardless of
            // server changes.
            base.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            base.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter tmpParam81 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            tmpParam81.Direction = ParameterDirection.Output;
            base.DeleteCommand.Parameters.Add(tmpParam81);
            
            // Same version guard as the delete. [ID] is only used to find the row and is never
            // changed. A zero row count again marks a conflict.
            base.UpdateCommand = new SqlCommand();
            base.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_car SET [REG_NO] = @REG_NO, [PASSWORD] = @PASSWORD, [MODEL] = @MODEL, [USER_NAME] = @USER_NAME, [INSERT_DATE] = @INSERT_DATE, [UPDATE_DATE] = @UPDATE_DATE, [REMARK] = @REMARK, [STATUS] = @STATUS FROM dbo.tbl_car  JOIN CHANGETABLE(VERSION dbo.tbl_car, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_car.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for" +
                " table \'\'%s\'\'. To recover from this error, the client must reinitialize its local " +
                "database and try again\',16,3,N\'dbo.tbl_car\') ";
            base.UpdateCommand.CommandType = CommandType.Text;
            base.UpdateCommand.Parameters.Add(new SqlParameter("@REG_NO", SqlDbType.NVarChar));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@PASSWORD", SqlDbType.NVarChar));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@MODEL", SqlDbType.NVarChar));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@USER_NAME", SqlDbType.NVarChar));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@INSERT_DATE", SqlDbType.DateTime));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@UPDATE_DATE", SqlDbType.DateTime));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@REMARK", SqlDbType.VarBinary));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@STATUS", SqlDbType.Bit));
            // SqlClient binds text-command parameters by name, so the order here differing from
            // the insert's order does not matter.
            base.UpdateCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.NVarChar));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            base.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter tmpParam82 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            tmpParam82.Direction = ParameterDirection.Output;
            base.UpdateCommand.Parameters.Add(tmpParam82);
            
            // Looks for a delete recorded after the last anchor for this ID. This explains a
            // conflict where the server row no longer exists.
            base.SelectConflictDeletedRowsCommand = new SqlCommand();
            base.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.tbl_car, @sync_last_received_anchor) CT WHERE (CT.[ID] = @ID AND CT.SYS_CHANGE_OPERATION = \'D\')";
            base.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
            base.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            base.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.NVarChar));
            
            // Returns the current server row with its change version and context. There is no
            // anchor filter, so it finds the row whatever its age; a deleted row yields nothing
            // here.
            base.SelectConflictUpdatedRowsCommand = new SqlCommand();
            base.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_car.[ID], [REG_NO], [PASSWORD], [MODEL], [USER_NAME], [INSERT_DATE], [UPDATE_DATE], [REMARK], [STATUS], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_car JOIN CHANGETABLE(VERSION dbo.tbl_car, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_car.[ID]";
            base.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
            base.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.NVarChar));
            
            // With @sync_initialized = 0 (first sync) it returns every row in the table. The LEFT
            // JOIN keeps rows with no change since the anchor (CT columns NULL) and drops only
            // rows whose latest change came from this client. Otherwise it returns rows whose net
            // change is an insert created in the window after the last anchor and up to the new
            // anchor. For example, with last 100 and new 150, an insert at 120 is sent, while one
            // at 160 waits for the next sync. Only the second branch runs the cleanup check.
            base.SelectIncrementalInsertsCommand = new SqlCommand();
            base.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_car.[ID], [REG_NO], [PASSWORD], [MODEL], [USER_NAME], [INSERT_DATE], [UPDATE_DATE], [REMARK], [STATUS] FROM dbo.tbl_car LEFT OUTER JOIN CHANGETABLE(CHANGES d" +
                "bo.tbl_car, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_car.[ID] WHERE " +
                "(CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary" +
                ") ELSE  BEGIN SELECT dbo.tbl_car.[ID], [REG_NO], [PASSWORD], [MODEL], [USER_NAME]," +
                " [INSERT_DATE], [UPDATE_DATE], [REMARK], [STATUS] FROM dbo.tbl_car JOIN CHANGETAB" +
                "LE(CHANGES dbo.tbl_car, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_car." +
                "[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @" +
                "sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTE" +
                "XT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'" +
                "dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracki" +
                "ng has cleaned up tracking information for table \'\'%s\'\'. To recover from this " +
                "error, the client must reinitialize its local database and try again\',16,3,N\'dbo" +
                ".tbl_car\')  END ";
            // @sync_new_received_anchor is read only in the initialized branch, as the upper bound
            // of the window.
            base.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
            base.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            base.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            base.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            base.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            
            // Runs only after the first sync. When @sync_initialized is 0 the batch executes no
            // SELECT and returns no result set, since a full initial download has nothing to
            // delete. Only the key is returned, for deletes in the anchor window that this client
            // did not cause.
            base.SelectIncrementalDeletesCommand = new SqlCommand();
            base.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.tbl_car, " +
                "@sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.SYS_CHA" +
                "NGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT" +
                ".SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERS" +
                "ION(object_id(N\'dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Serve" +
                "r Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To reco" +
                "ver from this error, the client must reinitialize its local database and try aga" +
                "in\',16,3,N\'dbo.tbl_car\')  END ";
            base.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
            base.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            base.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            base.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            base.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            
            // Lists net updates in the anchor window, again only after the first sync and
            // excluding this client's own changes. CHANGES reports the net operation per row. A
            // row both inserted and updated after the last anchor shows as 'I' and comes through
            // the inserts query, not this one.
            base.SelectIncrementalUpdatesCommand = new SqlCommand();
            base.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_car.[ID], [REG_NO], [PASSWORD], [MODE" +
                "L], [USER_NAME], [INSERT_DATE], [UPDATE_DATE], [REMARK], [STATUS] FROM dbo.tbl_ca" +
                "r JOIN CHANGETABLE(CHANGES dbo.tbl_car, @sync_last_received_anchor) CT ON CT.[ID" +
                "] = dbo.tbl_car.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSIO" +
                "N <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE" +
                "_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object" +
                "_id(N\'dbo.tbl_car\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tr" +
                "acking has cleaned up tracking information for table \'\'%s\'\'. To recover from t" +
                "his error, the client must reinitialize its local database and try again\',16,3," +
                "N\'dbo.tbl_car\')  END ";
            base.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
            base.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            base.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            base.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            base.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
        }

        /// <summary>
        /// Only sets the table name; it runs after the commands but uses none of them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            // The unqualified name the runtime uses to match this adapter to its table, while the
            // SQL above names the table as dbo.tbl_car.
            base.TableName = "tbl_car";
        }
    }
}
