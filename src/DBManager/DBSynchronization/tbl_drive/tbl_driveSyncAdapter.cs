/*
 * Builds the server-side SQL Server change-tracking commands that the Sync Framework SyncAdapter
 * runs against dbo.tbl_drive. The constructor first creates eight SqlCommands, then sets the
 * adapter's table name. Three commands apply client inserts, updates and deletes. Two fetch the
 * server's state of one row when an applied change hits a conflict. Three pick out the server's
 * inserts, updates and deletes between two anchors. No command gets a connection or parameter
 * values here, so the synchronization runtime must supply both at run time, matching the session
 * parameters by their @sync_ names.
 */
namespace DBSync {
    
    
    /// <summary>
    /// Adds no fields of its own, so all behaviour lives in the command texts and parameter lists
    /// that the base class properties hold after construction.
    /// </summary>
    public class tbl_driveSyncAdapter : Microsoft.Synchronization.Data.Server.SyncAdapter {
        
        /// <summary>
        /// Every instance builds its own fresh command objects. The two steps touch different
        /// properties, so their order does not change the result.
        /// </summary>
        public tbl_driveSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            // Applies one client-inserted row. WITH CHANGE_TRACKING_CONTEXT stamps the resulting
            // change with the client id, so the incremental selects below (CT.SYS_CHANGE_CONTEXT
            // <> @sync_client_id_binary) do not send the row back to the client that sent it.
            // Unlike update and delete, the insert has no version guard. The trailing check raises
            // a severity 16 error when tracking data older than the client's anchor has been
            // purged. For example, a minimum valid version of 120 with an anchor of 100 fails.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_" +
                "drive ([ID], [DRIVER_NAME], [START_DATE], [START_ODOMETER], [END_DATE], [END_ODO" +
                "METER], [REMARK], [STATUS], [INSERT_DATETIME], [UPDATE_DATETIME], [FKY_CAR], [FRO" +
                "M], [TO]) VALUES (@ID, @DRIVER_NAME, @START_DATE, @START_ODOMETER, @END_DATE, @EN" +
                "D_ODOMETER, @REMARK, @STATUS, @INSERT_DATETIME, @UPDATE_DATETIME, @FKY_CAR, @FROM" +
                ", @TO) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(obje" +
                "ct_id(N\'dbo.tbl_drive\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Chang" +
                "e Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from" +
                " this error, the client must reinitialize its local database and try again\',16,3,N" +
                "\'dbo.tbl_drive\') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // SqlClient binds text-command parameters by name. Each name must match its
            // placeholder in the SQL exactly, but the order of the Add calls does not matter, as
            // the different order in UpdateCommand shows.
            global::System.Data.SqlClient.SqlParameter insertClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.InsertCommand.Parameters.Add(insertClientIdParameter);
            // The ID column is bound as NVarChar, the same type used for @ID in every command in
            // this adapter.
            global::System.Data.SqlClient.SqlParameter insertIdParameter = new global::System.Data.SqlClient.SqlParameter("@ID", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertIdParameter);
            global::System.Data.SqlClient.SqlParameter insertDriverNameParameter = new global::System.Data.SqlClient.SqlParameter("@DRIVER_NAME", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertDriverNameParameter);
            global::System.Data.SqlClient.SqlParameter insertStartDateParameter = new global::System.Data.SqlClient.SqlParameter("@START_DATE", global::System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(insertStartDateParameter);
            global::System.Data.SqlClient.SqlParameter insertStartOdometerParameter = new global::System.Data.SqlClient.SqlParameter("@START_ODOMETER", global::System.Data.SqlDbType.Float);
            this.InsertCommand.Parameters.Add(insertStartOdometerParameter);
            global::System.Data.SqlClient.SqlParameter insertEndDateParameter = new global::System.Data.SqlClient.SqlParameter("@END_DATE", global::System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(insertEndDateParameter);
            global::System.Data.SqlClient.SqlParameter insertEndOdometerParameter = new global::System.Data.SqlClient.SqlParameter("@END_ODOMETER", global::System.Data.SqlDbType.Float);
            this.InsertCommand.Parameters.Add(insertEndOdometerParameter);
            global::System.Data.SqlClient.SqlParameter insertRemarkParameter = new global::System.Data.SqlClient.SqlParameter("@REMARK", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertRemarkParameter);
            // STATUS is a bit, so the row value must convert to true/false or be DBNull.
            global::System.Data.SqlClient.SqlParameter insertStatusParameter = new global::System.Data.SqlClient.SqlParameter("@STATUS", global::System.Data.SqlDbType.Bit);
            this.InsertCommand.Parameters.Add(insertStatusParameter);
            global::System.Data.SqlClient.SqlParameter insertInsertDateTimeParameter = new global::System.Data.SqlClient.SqlParameter("@INSERT_DATETIME", global::System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(insertInsertDateTimeParameter);
            global::System.Data.SqlClient.SqlParameter insertUpdateDateTimeParameter = new global::System.Data.SqlClient.SqlParameter("@UPDATE_DATETIME", global::System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(insertUpdateDateTimeParameter);
            global::System.Data.SqlClient.SqlParameter insertCarParameter = new global::System.Data.SqlClient.SqlParameter("@FKY_CAR", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertCarParameter);
            global::System.Data.SqlClient.SqlParameter insertFromParameter = new global::System.Data.SqlClient.SqlParameter("@FROM", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertFromParameter);
            global::System.Data.SqlClient.SqlParameter insertToParameter = new global::System.Data.SqlClient.SqlParameter("@TO", global::System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(insertToParameter);
            // @sync_row_count is Output. The batch sets it from @@rowcount right after the INSERT,
            // so the caller can read how many rows the insert wrote.
            global::System.Data.SqlClient.SqlParameter insertRowCountParameter = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            insertRowCountParameter.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(insertRowCountParameter);
            // Change tracking versions are bigint, so every anchor parameter is BigInt. This one
            // feeds only the cleanup check at the end of the batch.
            global::System.Data.SqlClient.SqlParameter insertLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.InsertCommand.Parameters.Add(insertLastAnchorParameter);
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            // Deletes one row by @ID, joining CHANGETABLE(VERSION) to read that row's latest
            // tracked change. The delete goes ahead when any of four things holds: force write is
            // set; the row has no tracked version; its version is at or below the client's last
            // received anchor, meaning nothing changed on the server since the client last pulled;
            // or the last change came from this same client. For example, with an anchor of 100
            // and another client's change at version 105, no row matches and @sync_row_count comes
            // back 0. A missing row also yields 0.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_driv" +
                "e FROM dbo.tbl_drive JOIN CHANGETABLE(VERSION dbo.tbl_drive, ([ID]), (@ID)) CT  " +
                "ON CT.[ID] = dbo.tbl_drive.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VER" +
                "SION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CH" +
                "ANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET" +
                " @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'" +
                "dbo.tbl_drive\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Trac" +
                "king has cleaned up tracking information for table \'\'%s\'\'. To recover from this" +
                " error, the client must reinitialize its local database and try again\',16,3,N\'dbo." +
                "tbl_drive\') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SqlClient.SqlParameter deleteClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.DeleteCommand.Parameters.Add(deleteClientIdParameter);
            global::System.Data.SqlClient.SqlParameter deleteIdParameter = new global::System.Data.SqlClient.SqlParameter("@ID", global::System.Data.SqlDbType.NVarChar);
            this.DeleteCommand.Parameters.Add(deleteIdParameter);
            // When @sync_force_write is 1, the first OR term is true, so the row is written
            // whatever its tracked version or context.
            global::System.Data.SqlClient.SqlParameter deleteForceWriteParameter = new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit);
            this.DeleteCommand.Parameters.Add(deleteForceWriteParameter);
            global::System.Data.SqlClient.SqlParameter deleteLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.DeleteCommand.Parameters.Add(deleteLastAnchorParameter);
            // Output direction. Read after execution, this count (0 or 1 for a single ID)
            // separates an applied delete from one the WHERE clause or a missing row blocked.
            global::System.Data.SqlClient.SqlParameter deleteRowCountParameter = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            deleteRowCountParameter.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(deleteRowCountParameter);
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            // Writes every non-key column of one row, guarded by the same four-way version and
            // context test as the delete. @ID appears only in the CHANGETABLE(VERSION) lookup and
            // the join, so the key itself is never changed. A server-side change newer than the
            // anchor from another client leaves the row untouched and @@rowcount at 0.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_dri" +
                "ve SET [DRIVER_NAME] = @DRIVER_NAME, [START_DATE] = @START_DATE, [START_ODOMETER" +
                "] = @START_ODOMETER, [END_DATE] = @END_DATE, [END_ODOMETER] = @END_ODOMETER, [RE" +
                "MARK] = @REMARK, [STATUS] = @STATUS, [INSERT_DATETIME] = @INSERT_DATETIME, [UPDAT" +
                "E_DATETIME] = @UPDATE_DATETIME, [FKY_CAR] = @FKY_CAR, [FROM] = @FROM, [TO] = @TO" +
                " FROM dbo.tbl_drive  JOIN CHANGETABLE(VERSION dbo.tbl_drive, ([ID]), (@ID)) CT  O" +
                "N CT.[ID] = dbo.tbl_drive.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERS" +
                "ION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHA" +
                "NGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET " +
                "@sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'db" +
                "o.tbl_drive\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracki" +
                "ng has cleaned up tracking information for table \'\'%s\'\'. To recover from this err" +
                "or, the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_" +
                "drive\') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SqlClient.SqlParameter updateDriverNameParameter = new global::System.Data.SqlClient.SqlParameter("@DRIVER_NAME", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateDriverNameParameter);
            global::System.Data.SqlClient.SqlParameter updateStartDateParameter = new global::System.Data.SqlClient.SqlParameter("@START_DATE", global::System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(updateStartDateParameter);
            global::System.Data.SqlClient.SqlParameter updateStartOdometerParameter = new global::System.Data.SqlClient.SqlParameter("@START_ODOMETER", global::System.Data.SqlDbType.Float);
            this.UpdateCommand.Parameters.Add(updateStartOdometerParameter);
            global::System.Data.SqlClient.SqlParameter updateEndDateParameter = new global::System.Data.SqlClient.SqlParameter("@END_DATE", global::System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(updateEndDateParameter);
            global::System.Data.SqlClient.SqlParameter updateEndOdometerParameter = new global::System.Data.SqlClient.SqlParameter("@END_ODOMETER", global::System.Data.SqlDbType.Float);
            this.UpdateCommand.Parameters.Add(updateEndOdometerParameter);
            global::System.Data.SqlClient.SqlParameter updateRemarkParameter = new global::System.Data.SqlClient.SqlParameter("@REMARK", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateRemarkParameter);
            global::System.Data.SqlClient.SqlParameter updateStatusParameter = new global::System.Data.SqlClient.SqlParameter("@STATUS", global::System.Data.SqlDbType.Bit);
            this.UpdateCommand.Parameters.Add(updateStatusParameter);
            global::System.Data.SqlClient.SqlParameter updateInsertDateTimeParameter = new global::System.Data.SqlClient.SqlParameter("@INSERT_DATETIME", global::System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(updateInsertDateTimeParameter);
            global::System.Data.SqlClient.SqlParameter updateUpdateDateTimeParameter = new global::System.Data.SqlClient.SqlParameter("@UPDATE_DATETIME", global::System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(updateUpdateDateTimeParameter);
            global::System.Data.SqlClient.SqlParameter updateCarParameter = new global::System.Data.SqlClient.SqlParameter("@FKY_CAR", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateCarParameter);
            global::System.Data.SqlClient.SqlParameter updateFromParameter = new global::System.Data.SqlClient.SqlParameter("@FROM", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateFromParameter);
            global::System.Data.SqlClient.SqlParameter updateToParameter = new global::System.Data.SqlClient.SqlParameter("@TO", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateToParameter);
            // Used only to locate the row through CHANGETABLE(VERSION ..., ([ID]), (@ID)) and the
            // join. It is not assigned in the SET list.
            global::System.Data.SqlClient.SqlParameter updateIdParameter = new global::System.Data.SqlClient.SqlParameter("@ID", global::System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(updateIdParameter);
            global::System.Data.SqlClient.SqlParameter updateForceWriteParameter = new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit);
            this.UpdateCommand.Parameters.Add(updateForceWriteParameter);
            global::System.Data.SqlClient.SqlParameter updateLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.UpdateCommand.Parameters.Add(updateLastAnchorParameter);
            global::System.Data.SqlClient.SqlParameter updateClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.UpdateCommand.Parameters.Add(updateClientIdParameter);
            // Output parameter set from @@rowcount after the UPDATE. Zero means the guard or the
            // join matched nothing.
            global::System.Data.SqlClient.SqlParameter updateRowCountParameter = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            updateRowCountParameter.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(updateRowCountParameter);
            // Looks for a delete of @ID recorded in CHANGES since the client's last received
            // anchor. It returns the ID, the change context and the change version, so a write
            // that matched no row can be traced to a server-side delete. It returns nothing if the
            // row was not deleted in that window.
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABL" +
                "E(CHANGES dbo.tbl_drive, @sync_last_received_anchor) CT WHERE (CT.[ID] = @ID AND" +
                " CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SqlClient.SqlParameter conflictDeletedLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectConflictDeletedRowsCommand.Parameters.Add(conflictDeletedLastAnchorParameter);
            global::System.Data.SqlClient.SqlParameter conflictDeletedIdParameter = new global::System.Data.SqlClient.SqlParameter("@ID", global::System.Data.SqlDbType.NVarChar);
            this.SelectConflictDeletedRowsCommand.Parameters.Add(conflictDeletedIdParameter);
            // Returns the server's current copy of the row for @ID together with its last change
            // context and version. It has no anchor filter, so it shows the state that blocked a
            // guarded update or delete. The inner join yields no row when the ID no longer exists
            // in dbo.tbl_drive.
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_drive.[ID], [DRIVER_NAME], [START_DATE], [START_ODOMETER], [E" +
                "ND_DATE], [END_ODOMETER], [REMARK], [STATUS], [INSERT_DATETIME], [UPDATE_DATETIME" +
                "], [FKY_CAR], [FROM], [TO], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo" +
                ".tbl_drive JOIN CHANGETABLE(VERSION dbo.tbl_drive, ([ID]), (@ID)) CT  ON CT.[ID] " +
                "= dbo.tbl_drive.[ID]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SqlClient.SqlParameter conflictUpdatedIdParameter = new global::System.Data.SqlClient.SqlParameter("@ID", global::System.Data.SqlDbType.NVarChar);
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(conflictUpdatedIdParameter);
            // Two cases, chosen by @sync_initialized. When it is 0 (first sync), every row in the
            // table is selected. The LEFT OUTER JOIN keeps rows with no change since the anchor
            // (CT columns NULL) and drops only those whose latest change carries this client's
            // context. Otherwise, only net inserts ('I') created at or below the new anchor are
            // sent. For example, with anchors 100 and 150, a row created at 140 goes now and one
            // created at 160 waits. The cleanup check runs only in the second branch.
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_drive.[ID], [DRIVER_NAME], [START_DA" +
                "TE], [START_ODOMETER], [END_DATE], [END_ODOMETER], [REMARK], [STATUS], [INSERT_DA" +
                "TETIME], [UPDATE_DATETIME], [FKY_CAR], [FROM], [TO] FROM dbo.tbl_drive LEFT OUTER" +
                " JOIN CHANGETABLE(CHANGES dbo.tbl_drive, @sync_last_received_anchor) CT ON CT.[ID" +
                "] = dbo.tbl_drive.[ID] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTE" +
                "XT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_drive.[ID], [DRIVER_NAME" +
                "], [START_DATE], [START_ODOMETER], [END_DATE], [END_ODOMETER], [REMARK], [STATUS]" +
                ", [INSERT_DATETIME], [UPDATE_DATETIME], [FKY_CAR], [FROM], [TO] FROM dbo.tbl_drive" +
                " JOIN CHANGETABLE(CHANGES dbo.tbl_drive, @sync_last_received_anchor) CT ON CT.[ID]" +
                " = dbo.tbl_drive.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREAT" +
                "ION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR C" +
                "T.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VER" +
                "SION(object_id(N\'dbo.tbl_drive\')) > @sync_last_received_anchor RAISERROR (N\'SQL Se" +
                "rver Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To r" +
                "ecover from this error, the client must reinitialize its local database and try " +
                "again\',16,3,N\'dbo.tbl_drive\')  END ";
            // Text batch with IF/ELSE. Both branches return the same thirteen columns, so the
            // result shape does not depend on which branch runs.
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            // Bit flag that picks the branch above. Only the value 0 takes the full-table path.
            global::System.Data.SqlClient.SqlParameter insertsInitializedParameter = new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit);
            this.SelectIncrementalInsertsCommand.Parameters.Add(insertsInitializedParameter);
            global::System.Data.SqlClient.SqlParameter insertsLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalInsertsCommand.Parameters.Add(insertsLastAnchorParameter);
            global::System.Data.SqlClient.SqlParameter insertsClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalInsertsCommand.Parameters.Add(insertsClientIdParameter);
            // Upper bound of the change window. Changes with versions above it are left for the
            // next sync, so each change falls into exactly one window.
            global::System.Data.SqlClient.SqlParameter insertsNewAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalInsertsCommand.Parameters.Add(insertsNewAnchorParameter);
            // Runs only when @sync_initialized is greater than 0. On a first sync the batch
            // returns no result set, because a full download has no deletes to replay. Only
            // CT.[ID] is selected, since deleted rows exist only in the change table. The filters
            // are the same as for inserts: version at or below the new anchor and not made by this
            // client.
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.t" +
                "bl_drive, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND " +
                "CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS " +
                "NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_" +
                "VALID_VERSION(object_id(N\'dbo.tbl_drive\')) > @sync_last_received_anchor RAISERROR" +
                " (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s" +
                "\'\'. To recover from this error, the client must reinitialize its local database " +
                "and try again\',16,3,N\'dbo.tbl_drive\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            // Same bit flag as in the inserts command. Here a 0 skips the whole BEGIN…END block,
            // cleanup check included.
            global::System.Data.SqlClient.SqlParameter deletesInitializedParameter = new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit);
            this.SelectIncrementalDeletesCommand.Parameters.Add(deletesInitializedParameter);
            global::System.Data.SqlClient.SqlParameter deletesLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalDeletesCommand.Parameters.Add(deletesLastAnchorParameter);
            global::System.Data.SqlClient.SqlParameter deletesNewAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalDeletesCommand.Parameters.Add(deletesNewAnchorParameter);
            // Deletes that this client pushed carry its id as change context and are filtered out
            // by it, so the client does not receive its own deletes back.
            global::System.Data.SqlClient.SqlParameter deletesClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalDeletesCommand.Parameters.Add(deletesClientIdParameter);
            // Sends rows whose net change since the last anchor is an update ('U') with
            // SYS_CHANGE_VERSION at or below the new anchor, excluding the client's own changes.
            // CHANGES reports net operations, so a row inserted and then updated inside the same
            // window appears as 'I' and travels with the inserts instead. Like deletes, nothing
            // runs before initialization.
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_drive.[ID], [DRIVER_NAME], [S" +
                "TART_DATE], [START_ODOMETER], [END_DATE], [END_ODOMETER], [REMARK], [STATUS], [IN" +
                "SERT_DATETIME], [UPDATE_DATETIME], [FKY_CAR], [FROM], [TO] FROM dbo.tbl_drive JOI" +
                "N CHANGETABLE(CHANGES dbo.tbl_drive, @sync_last_received_anchor) CT ON CT.[ID] = " +
                "dbo.tbl_drive.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION" +
                " <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_" +
                "CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_" +
                "id(N\'dbo.tbl_drive\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change" +
                " Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from" +
                " this error, the client must reinitialize its local database and try again\',16,3," +
                "N\'dbo.tbl_drive\')  END ";
            // Same IF @sync_initialized > 0 guard as the deletes command. An uninitialized session
            // gets no result set, because its rows arrive through the full-table insert branch.
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SqlClient.SqlParameter updatesInitializedParameter = new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(updatesInitializedParameter);
            global::System.Data.SqlClient.SqlParameter updatesLastAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(updatesLastAnchorParameter);
            global::System.Data.SqlClient.SqlParameter updatesNewAnchorParameter = new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(updatesNewAnchorParameter);
            // The client id is compared against SYS_CHANGE_CONTEXT, which the apply commands above
            // set through WITH CHANGE_TRACKING_CONTEXT. The two sides must use the same binary id
            // for the echo filter to work.
            global::System.Data.SqlClient.SqlParameter updatesClientIdParameter = new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(updatesClientIdParameter);
        }
        
        /// <summary>
        /// Sets only TableName, the name the adapter is known by during synchronization. It carries
        /// no schema, while every SQL text above names the table as dbo.tbl_drive. The attribute
        /// makes the debugger step over this method, as it does for InitializeCommands.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            this.TableName = "tbl_drive";
        }
    }
}
