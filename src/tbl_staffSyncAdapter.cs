/*
 * Builds a Sync Framework server-side SyncAdapter for the tbl_staff table on top of SQL Server
 * Change Tracking. The constructor creates all of the adapter's SqlCommands, then sets the table
 * name. The commands apply a client's inserts, updates and deletes, read the server row when a
 * conflict occurs, and select the inserts, updates and deletes made since the client's last
 * anchor. They share named session parameters that the sync runtime supplies, such as
 * @sync_client_id_binary, @sync_last_received_anchor, @sync_new_received_anchor, @sync_force_write
 * and @sync_initialized. Writes tag their change record with the client id, so the select commands
 * can leave out changes that the same client made.
 */
using System;
using System.Data.SqlClient;

namespace DBSync
{
    /// <summary>
    /// Covers one table only; the base class provides the command properties and TableName that are
    /// set below.
    /// </summary>
    public class tbl_staffSyncAdapter : Microsoft.Synchronization.Data.Server.SyncAdapter
    {
        
        /// <summary>
        /// Both steps must run before the adapter is handed to a sync provider, because the base
        /// class starts with no commands or table name.
        /// </summary>
        public tbl_staffSyncAdapter()
        {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        /// <summary>
        /// The debugger steps over this method by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands()
        {
            // The batch runs the insert inside CHANGE_TRACKING_CONTEXT so the new change row
            // records the sending client. It copies @@rowcount into @sync_row_count, so 1 means
            // the row was applied. It then raises error severity 16, state 3 if tracking data
            // older than the client's anchor has already been cleaned up.
            this.InsertCommand = new SqlCommand();
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tb" +
                "l_staff ([ID], [NAME], [TP], [ADDRESS], [DOB], [EMAIL], [POSITION], [START_DATE]," +
                " [HEADOFFICE], [REMARK], [STATUS], [INSERT_DATE], [UPDATE_DATE]) VALUES (@ID, @NA" +
                "ME, @TP, @ADDRESS, @DOB, @EMAIL, @POSITION, @START_DATE, @HEADOFFICE, @REMARK, @S" +
                "TATUS, @INSERT_DATE, @UPDATE_DATE) SET @sync_row_count = @@rowcount; IF CHANGE_TR" +
                "ACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_staff\')) > @sync_last_received_anch" +
                "or RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information fo" +
                "r table \'\'%s\'\'. To recover from this error, the client must reinitialize its loc" +
                "al database and try again\',16,3,N\'dbo.tbl_staff\') ";
            this.InsertCommand.CommandType = System.Data.CommandType.Text;
            // Every parameter is bound by name in the SQL text, so its position in the collection
            // does not matter. No sizes are set, so the provider infers them from the assigned
            // values.
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@NAME", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@TP", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@ADDRESS", System.Data.SqlDbType.NVarChar));
            // DOB and START_DATE are sent as fixed-length Unicode strings, not as date types.
            this.InsertCommand.Parameters.Add(new SqlParameter("@DOB", System.Data.SqlDbType.NChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@EMAIL", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@POSITION", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@START_DATE", System.Data.SqlDbType.NChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@HEADOFFICE", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@STATUS", System.Data.SqlDbType.Bit));
            this.InsertCommand.Parameters.Add(new SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime));
            // Output parameter that receives @@rowcount from the batch; the runtime reads it after
            // execution.
            SqlParameter parameter = new SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            parameter.Direction = System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(parameter);
            // In the insert batch this value is only used by the cleanup check; the insert itself
            // is not filtered by version.
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            // The delete joins CHANGETABLE(VERSION) for the single @ID and removes the row only if
            // one of four things holds. @sync_force_write is 1, the row has no tracked version,
            // its last change is at or before the client's last anchor, or that change came from
            // this same client. For example, with anchor 100 and a server change at version 105
            // from another client, nothing is deleted and @sync_row_count returns 0.
            this.DeleteCommand = new SqlCommand();
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_staff FRO" +
                "M dbo.tbl_staff JOIN CHANGETABLE(VERSION dbo.tbl_staff, ([ID]), (@ID)) CT  ON CT." +
                "[ID] = dbo.tbl_staff.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION " +
                "IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_" +
                "CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @syn" +
                "c_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tb" +
                "l_staff\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking h" +
                "as cleaned up tracking information for table \'\'%s\'\'. To recover from this error" +
                ", the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_st" +
                "aff\') ";
            this.DeleteCommand.CommandType = System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            // When the runtime sets this to 1, the version checks are bypassed and the write is
            // applied regardless.
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            SqlParameter parameter1 = new SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            parameter1.Direction = System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(parameter1);
            // Uses the same four-way guard as the delete and overwrites every non-key column. ID
            // is only used to find the row, so a key change cannot travel through this command. A
            // zero @sync_row_count means the guard rejected the write or the row does not exist.
            this.UpdateCommand = new SqlCommand();
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_staff SE" +
                "T [NAME] = @NAME, [TP] = @TP, [ADDRESS] = @ADDRESS, [DOB] = @DOB, [EMAIL] = @EMAI" +
                "L, [POSITION] = @POSITION, [START_DATE] = @START_DATE, [HEADOFFICE] = @HEADOFFICE" +
                ", [REMARK] = @REMARK, [STATUS] = @STATUS, [INSERT_DATE] = @INSERT_DATE, [UPDATE_D" +
                "ATE] = @UPDATE_DATE FROM dbo.tbl_staff  JOIN CHANGETABLE(VERSION dbo.tbl_staff, (" +
                "[ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_staff.[ID] WHERE (@sync_force_write = 1 OR" +
                " CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_an" +
                "chor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_clien" +
                "t_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERS" +
                "ION(object_id(N\'dbo.tbl_staff\')) > @sync_last_received_anchor RAISERROR (N\'SQL Se" +
                "rver Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To r" +
                "ecover from this error, the client must reinitialize its local database and try a" +
                "gain\',16,3,N\'dbo.tbl_staff\') ";
            this.UpdateCommand.CommandType = System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new SqlParameter("@NAME", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@TP", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ADDRESS", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@DOB", System.Data.SqlDbType.NChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@EMAIL", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@POSITION", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@START_DATE", System.Data.SqlDbType.NChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@HEADOFFICE", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@STATUS", System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime));
            // The key comes after the column values here, unlike in the insert; this is harmless
            // because SqlClient matches parameters by name.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            SqlParameter parameter2 = new SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            parameter2.Direction = System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(parameter2);
            // Finds a 'D' entry for the given ID among the changes after the client's last anchor.
            // It returns the change context and version so the runtime can see who deleted the row
            // and when. There is no cleanup check in this query.
            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(" +
                "CHANGES dbo.tbl_staff, @sync_last_received_anchor) CT WHERE (CT.[ID] = @ID AND C" +
                "T.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            // Returns the current server row with its latest tracked version and context. The
            // inner join returns no rows when the ID no longer exists in tbl_staff.
            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_staff.[ID], [NAME], [TP], [ADDRESS], [DOB], [EMAIL], [POSITION"+
                "], [START_DATE], [HEADOFFICE], [REMARK], [STATUS], [INSERT_DATE], [UPDATE_DATE],"+
                " CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_staff JOIN CHANGETABLE" +
                "(VERSION dbo.tbl_staff, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_staff.[ID]";
            this.SelectConflictUpdatedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.NVarChar));
            // Has two branches keyed on @sync_initialized. On a first sync (0) it returns the
            // whole table through a LEFT OUTER JOIN and drops only rows whose change in the window
            // carries this client's context; it is not bounded by the new anchor and has no
            // cleanup check. Otherwise it returns only net 'I' changes with creation version at or
            // below the new anchor that did not come from this client. For example, with last
            // anchor 50 and new anchor 80, a row another client inserted at version 60 is sent.
            // One inserted at 90 waits for the next sync.
            this.SelectIncrementalInsertsCommand = new SqlCommand();
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_staff.[ID], [NAME], [TP], [ADDRESS], [" +
                "DOB], [EMAIL], [POSITION], [START_DATE], [HEADOFFICE], [REMARK], [STATUS], [INSE" +
                "RT_DATE], [UPDATE_DATE] FROM dbo.tbl_staff LEFT OUTER JOIN CHANGETABLE(CHANGES db" +
                "o.tbl_staff, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_staff.[ID] WHERE" +
                " (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binar" +
                "y) ELSE  BEGIN SELECT dbo.tbl_staff.[ID], [NAME], [TP], [ADDRESS], [DOB], [EMAIL" +
                "], [POSITION], [START_DATE], [HEADOFFICE], [REMARK], [STATUS], [INSERT_DATE], [UP" +
                "DATE_DATE] FROM dbo.tbl_staff JOIN CHANGETABLE(CHANGES dbo.tbl_staff, @sync_last_" +
                "received_anchor) CT ON CT.[ID] = dbo.tbl_staff.[ID] WHERE (CT.SYS_CHANGE_OPERATIO" +
                "N = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT." +
                "SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); " +
                "IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_staff\')) > @sync_last_re" +
                "ceived_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking info" +
                "rmation for table \'\'%s\'\'. To recover from this error, the client must reinitial" +
                "ize its local database and try again\',16,3,N\'dbo.tbl_staff\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = System.Data.CommandType.Text;
            // Bit flag for whether the client has synced this table before.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            // Upper bound of the window; it keeps the download consistent with the anchor the
            // client stores afterwards.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            // Runs only when @sync_initialized is greater than 0. On a first sync the IF is false,
            // so no result set is returned, since a fresh client has nothing to delete. It returns
            // only the key column because the deleted row no longer exists in the base table.
            this.SelectIncrementalDeletesCommand = new SqlCommand();
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.t" +
                "bl_staff, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND" +
                " CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS" +
                " NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN" +
                "_VALID_VERSION(object_id(N\'dbo.tbl_staff\')) > @sync_last_received_anchor RAISERRO" +
                "R (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%" +
                "s\'\'. To recover from this error, the client must reinitialize its local database" +
                " and try again\',16,3,N\'dbo.tbl_staff\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = System.Data.CommandType.Text;
            // Parameter names here must match the spellings used in the batch text exactly, or
            // execution fails with an undeclared variable.
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
            // Mirrors the delete selection but returns full rows for net 'U' changes between the
            // two anchors, again skipping this client's own changes. It runs the same cleanup
            // check, so a stale anchor makes the whole download raise error 16.
            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_staff.[ID], [NAME], [TP], [AD" +
                "DRESS], [DOB], [EMAIL], [POSITION], [START_DATE], [HEADOFFICE], [REMARK], [STATUS" +
                "], [INSERT_DATE], [UPDATE_DATE] FROM dbo.tbl_staff JOIN CHANGETABLE(CHANGES dbo.t" +
                "bl_staff, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_staff.[ID] WHERE (C" +
                "T.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anch" +
                "or AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_b" +
                "inary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_staff\')) > @sync" +
                "_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up track" +
                "ing information for table \'\'%s\'\'. To recover from this error, the client must re" +
                "initialize its local database and try again\',16,3,N\'dbo.tbl_staff\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = System.Data.CommandType.Text;
            // On a first sync the IF is false and this returns nothing; updated rows already
            // arrive through the insert command's full-table branch.
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary));
        }
        /// <summary>
        /// Runs after InitializeCommands in the constructor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties()
        {
            // The runtime uses this name to match the adapter to its table; it should stay aligned
            // with the table named in the SQL above.
            this.TableName = "tbl_staff";
        }
    }
}
