/*
 * Configures the server side of a Sync Framework synchronization for the table dbo.tbl_fuel, using
 * SQL Server change tracking to find and apply row changes. The constructor builds all the SQL
 * commands first and then sets the table name, leaving an adapter that holds command text and
 * typed parameters but no connection or transaction; the caller's sync provider must attach those.
 * Apply commands (insert, update, delete) write a client's changes under a change-tracking
 * context, and select commands read back the server's changes between two anchors. Changes tagged
 * with the requesting client's context are left out, so a client never receives its own edits
 * again.
 */
namespace DBSync {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    
    
    public class tbl_fuelSyncAdapter : SyncAdapter {
        
        /// <summary>
        /// The constructor takes no connection, and none of the commands built here gets one, so a
        /// connection must be assigned before any command runs.
        /// </summary>
        public tbl_fuelSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        
        /// <summary>
        /// Builds eight commands, each with its own parameter collection; no parameter object is
        /// shared between commands, so each one must declare every @ name that its SQL uses.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            this.InsertCommand = new SqlCommand();
            // WITH CHANGE_TRACKING_CONTEXT stamps the inserted row's change with the client id,
            // which the incremental selects later exclude. @sync_row_count takes @@rowcount
            // straight after the INSERT because the IF that follows would reset it. The IF raises
            // an error when change tracking has purged versions newer than the client's last
            // anchor, since the gap could hide changes and only a reinitialized client can
            // recover.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_fuel ([ID], [AMOUNT], [VOLUME], [ODOM" +
                "ETER], [ADD_TIME], [REMARK], [INSERT_TIME], [UPDATE_TIME], [FKY_DRIVE]) VALUES (@" +
                "ID, @AMOUNT, @VOLUME, @ODOMETER, @ADD_TIME, @REMARK, @INSERT_TIME, @UPDATE_TIME, " +
                "@FKY_DRIVE) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSIO" +
                "N(object_id(N\'dbo.tbl_fuel\')) > @sync_last_received_anchor RAISERROR (N\'SQL Serve" +
                "r Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover" +
                " from this error, the client must reinitialize its local database and try again\',1" +
                "6,3,N\'dbo.tbl_fuel\') ";
            this.InsertCommand.CommandType = CommandType.Text;
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AMOUNT", System.Data.SqlDbType.Decimal));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@VOLUME", System.Data.SqlDbType.Float));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ODOMETER", System.Data.SqlDbType.Float));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ADD_TIME", System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@INSERT_TIME", System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UPDATE_TIME", System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@FKY_DRIVE", System.Data.SqlDbType.NVarChar));
            // The row count must be an Output parameter so the caller can read it after execution
            // and tell whether the row was written.
            global::System.Data.SqlClient.SqlParameter param = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            param.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(param);
            // In the insert, the last anchor is used only by the cleanup check, not by the INSERT
            // itself.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.DeleteCommand = new SqlCommand();
            // Joining CHANGETABLE(VERSION) for @ID limits the delete to that one key. The row is
            // deleted only when force write is set, when no tracked change version exists, when
            // its last change is at or before the client's last anchor, or when this same client
            // made it. Example: last anchor 100, row last changed at 120 by another client:
            // nothing is deleted and @sync_row_count is 0; the same row changed at 90 is deleted
            // with a count of 1.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_fuel FROM dbo.tbl" +
                "_fuel JOIN CHANGETABLE(VERSION dbo.tbl_fuel, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.t" +
                "bl_fuel.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.S" +
                "YS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT N" +
                "ULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@ro" +
                "wcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_fuel\')) > @sync_la" +
                "st_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking " +
                "information for table \'\'%s\'\'. To recover from this error, the client must reinitial" +
                "ize its local database and try again\',16,3,N\'dbo.tbl_fuel\') ";
            this.DeleteCommand.CommandType = CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            // Passing 1 skips every version test in the WHERE clause and applies the delete
            // regardless of newer server changes.
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter param1 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            param1.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(param1);
            this.UpdateCommand = new SqlCommand();
            // Uses the same WHERE rules as the delete, so a row changed on the server by someone
            // else after the client's last anchor is left untouched and the count comes back 0. ID
            // is only matched, never set, so the key stays fixed.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_fuel SET [AMOUNT]" +
                " = @AMOUNT, [VOLUME] = @VOLUME, [ODOMETER] = @ODOMETER, [ADD_TIME] = @ADD_TIME, [R" +
                "EMARK] = @REMARK, [INSERT_TIME] = @INSERT_TIME, [UPDATE_TIME] = @UPDATE_TIME, [FKY_" +
                "DRIVE] = @FKY_DRIVE FROM dbo.tbl_fuel  JOIN CHANGETABLE(VERSION dbo.tbl_fuel, ([ID" +
                "]), (@ID)) CT  ON CT.[ID] = dbo.tbl_fuel.[ID] WHERE (@sync_force_write = 1 OR CT.SY" +
                "S_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR" +
                " (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_bin" +
                "ary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(objec" +
                "t_id(N\'dbo.tbl_fuel\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change" +
                " Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from th" +
                "is error, the client must reinitialize its local database and try again\',16,3,N\'db" +
                "o.tbl_fuel\') ";
            this.UpdateCommand.CommandType = CommandType.Text;
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AMOUNT", System.Data.SqlDbType.Decimal));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@VOLUME", System.Data.SqlDbType.Float));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ODOMETER", System.Data.SqlDbType.Float));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ADD_TIME", System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@INSERT_TIME", System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@UPDATE_TIME", System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@FKY_DRIVE", System.Data.SqlDbType.NVarChar));
            // These are added in a different order from the insert, which does not matter here
            // because SqlClient binds text-command parameters by name.
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter param2 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            param2.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(param2);
            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            // Returns the change-tracking entry for @ID when that row was deleted after the last
            // anchor, including who deleted it and at which version; it returns nothing if the row
            // was not deleted in that window.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES" +
                " dbo.tbl_fuel, @sync_last_received_anchor) CT WHERE (CT.[ID] = @ID AND CT.SYS_CHAN" +
                "GE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            // There is no WHERE clause: CHANGETABLE(VERSION) given (@ID) yields only that key, so
            // the inner join already limits the result to one row, together with its latest change
            // context and version. If the row no longer exists in dbo.tbl_fuel, the result is
            // empty.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_fuel.[ID], [AMOUNT], [VOLUME], [ODOMETER], [ADD_TIME], [REMARK], [INSE" +
                "RT_TIME], [UPDATE_TIME], [FKY_DRIVE], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION F" +
                "ROM dbo.tbl_fuel JOIN CHANGETABLE(VERSION dbo.tbl_fuel, ([ID]), (@ID)) CT  ON CT.[" +
                "ID] = dbo.tbl_fuel.[ID]";
            this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.SelectIncrementalInsertsCommand = new SqlCommand();
            // When the client is not yet initialized, every current row is sent except rows whose
            // latest change since the anchor came from this client; the LEFT OUTER JOIN keeps
            // unchanged rows, whose CT columns are NULL. Otherwise only rows whose net change is
            // an insert created at or before the new anchor are sent. Because change tracking
            // reports the net operation, a row inserted and then updated in the same window goes
            // out once, as an insert. The purge check sits only in the ELSE branch, so a first
            // sync never raises it.
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_fuel.[ID], [AMOUNT], [VOLUME], [ODOMETER], [A" +
                "DD_TIME], [REMARK], [INSERT_TIME], [UPDATE_TIME], [FKY_DRIVE] FROM dbo.tbl_fuel LEF" +
                "T OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_fuel, @sync_last_received_anchor) CT ON CT" +
                ".[ID] = dbo.tbl_fuel.[ID] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CON" +
                "TEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_fuel.[ID], [AMOUNT], [VOL" +
                "UME], [ODOMETER], [ADD_TIME], [REMARK], [INSERT_TIME], [UPDATE_TIME], [FKY_DRIVE] FR" +
                "OM dbo.tbl_fuel JOIN CHANGETABLE(CHANGES dbo.tbl_fuel, @sync_last_received_anchor) C" +
                "T ON CT.[ID] = dbo.tbl_fuel.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHAN" +
                "GE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL" +
                " OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALI" +
                "D_VERSION(object_id(N\'dbo.tbl_fuel\')) > @sync_last_received_anchor RAISERROR (N\'SQ" +
                "L Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To" +
                " recover from this error, the client must reinitialize its local database and try " +
                "again\',16,3,N\'dbo.tbl_fuel\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand = new SqlCommand();
            // Deletes are reported only for an initialized client; on a first sync the IF is false
            // and no result set is returned. Only the key is selected, because the deleted row's
            // other columns no longer exist.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.tbl_fuel" +
                ", @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.SYS_CHAN" +
                "GE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SY" +
                "S_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(" +
                "object_id(N\'dbo.tbl_fuel\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Cha" +
                "nge Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from " +
                "this error, the client must reinitialize its local database and try again\',16,3,N\'d" +
                "bo.tbl_fuel\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            // Example with last anchor 100 and new anchor 150: a row updated at version 130 by
            // another client is returned; one updated at 160 waits for the next sync; one updated
            // at 130 under this client's context is skipped. As with deletes, nothing runs until
            // the client is initialized.
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_fuel.[ID], [AMOUNT], [VOLUME], [ODOME" +
                "TER], [ADD_TIME], [REMARK], [INSERT_TIME], [UPDATE_TIME], [FKY_DRIVE] FROM dbo.tbl" +
                "_fuel JOIN CHANGETABLE(CHANGES dbo.tbl_fuel, @sync_last_received_anchor) CT ON CT.[" +
                "ID] = dbo.tbl_fuel.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSI" +
                "ON <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE" +
                "_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_i" +
                "d(N\'dbo.tbl_fuel\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Track" +
                "ing has cleaned up tracking information for table \'\'%s\'\'. To recover from this err" +
                "or, the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_f" +
                "uel\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
        }
        
        /// <summary>
        /// Only sets the table name; it runs after the commands are built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            // This name must match the table name that the rest of the sync setup uses for this
            // adapter, or the adapter's changes will not be matched to that table.
            this.TableName = "tbl_fuel";
        }
    }
}
