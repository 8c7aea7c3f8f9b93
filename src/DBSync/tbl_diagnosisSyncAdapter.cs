/*
 * Sets up a server-side synchronization adapter for the dbo.tbl_diagnosis table by filling in the
 * SqlCommand slots that the base SyncAdapter exposes, each as inline T-SQL built on SQL Server
 * Change Tracking. The three Select Incremental commands decide which inserts, updates and deletes
 * to send to a client, bounded by the last and new anchors and skipping rows that the same client
 * changed. The Insert, Update and Delete commands apply a client's changes under
 * CHANGE_TRACKING_CONTEXT, so those rows are later recognised as the client's own. The two Select
 * Conflict commands read back the server's current state of a single key. The constructor must
 * create the commands before any of them is used.
 */
namespace DBSync {
    /// <summary>
    /// Every command keys rows by the IDDIAGNOSIS column. Parameters are matched by name, so the
    /// order in which they are added to a command does not affect binding.
    /// </summary>
    public class tbl_diagnosisSyncAdapter : Microsoft.Synchronization.Data.Server.SyncAdapter {
        
        /// <summary>
        /// Builds all commands first and then sets TableName, so the adapter is fully configured as
        /// soon as it is constructed.
        /// </summary>
        public tbl_diagnosisSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            // Inserts one row from the client, tagging the change with the client id through
            // CHANGE_TRACKING_CONTEXT. The row count is captured immediately after the INSERT,
            // before the IF statement, because the IF would reset @@ROWCOUNT. The retention check
            // then runs after the write. If cleanup has already advanced the table's minimum valid
            // version past the client's last anchor, it raises a severity 16 error, which
            // SqlClient surfaces as an exception.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_diagnosis (" +
                "[IDDIAGNOSIS], [IDEXAM], [DISEASES], [DISEASESDETAILS], [REFERDHOSPITAL], [CONSU" +
                "LTEDDOCTOR], [CONSULTEDTVDOCTOR], [REMARKS], [ISDELETED]) VALUES (@IDDIAGNOSIS, @" +
                "IDEXAM, @DISEASES, @DISEASESDETAILS, @REFERDHOSPITAL, @CONSULTEDDOCTOR, @CONSULTE" +
                "DTVDOCTOR, @REMARKS, @ISDELETED) SET @sync_row_count = @@rowcount; IF CHANGE_TRAC" +
                "KING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_diagnosis\')) > @sync_last_received_anch" +
                "or RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information f" +
                "or table \'\'%s\'\'. To recover from this error, the client must reinitialize its l" +
                "ocal database and try again\',16,3,N\'dbo.tbl_diagnosis\') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // VarBinary value that CHANGE_TRACKING_CONTEXT stores with the change. The select
            // commands compare against the same value to keep a client's own writes from being
            // sent back to it.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDIAGNOSIS", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDEXAM", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DISEASES", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DISEASESDETAILS", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REFERDHOSPITAL", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CONSULTEDDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CONSULTEDTVDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REMARKS", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ISDELETED", global::System.Data.SqlDbType.SmallInt));
            // Output parameter that carries @@ROWCOUNT back to the caller, so the number of rows
            // the statement touched can be read after it executes. The same pattern is used in the
            // delete and update commands.
            global::System.Data.SqlClient.SqlParameter sqlParameter78 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            sqlParameter78.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(sqlParameter78);
            // Anchor of the client's previous sync, as a change tracking version. The insert
            // command uses it only for the retention check, not to filter the insert.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            // Deletes the row only when the join with CHANGETABLE(VERSION) passes one of four
            // tests: a forced write, no recorded change version, a last change at or before the
            // client's last anchor, or a last change made by this same client. For example, with a
            // last anchor of 100, a row changed by another client at version 130 fails every test.
            // Nothing is deleted and @sync_row_count stays 0, which is how the command reports
            // that the delete did not happen. The retention check follows the write, as it does in
            // the insert command.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_diagnosis FROM" +
                " dbo.tbl_diagnosis JOIN CHANGETABLE(VERSION dbo.tbl_diagnosis, ([IDDIAGNOSIS]), (@" +
                "IDDIAGNOSIS)) CT  ON CT.[IDDIAGNOSIS] = dbo.tbl_diagnosis.[IDDIAGNOSIS] WHERE (@sy" +
                "nc_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @" +
                "sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE" +
                "_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_T" +
                "RACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_diagnosis\')) > @sync_last_received_a" +
                "nchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information" +
                " for table \'\'%s\'\'. To recover from this error, the client must reinitialize its " +
                "local database and try again\',16,3,N\'dbo.tbl_diagnosis\') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDIAGNOSIS", global::System.Data.SqlDbType.VarChar));
            // When set to 1, this bit skips the version tests entirely, so the delete or update
            // applies regardless of newer server changes.
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter sqlParameter79 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            sqlParameter79.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(sqlParameter79);
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            // Overwrites every non-key column of the matching row, guarded by the same four-way
            // WHERE as the delete command. IDDIAGNOSIS appears only in the CHANGETABLE lookup and
            // the join, so the key itself is never changed. A row that fails the guard is left
            // untouched and reports a row count of 0. The retention error is raised after the
            // update statement has run.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_diagnosis SE" +
                "T [IDEXAM] = @IDEXAM, [DISEASES] = @DISEASES, [DISEASESDETAILS] = @DISEASESDETAIL" +
                "S, [REFERDHOSPITAL] = @REFERDHOSPITAL, [CONSULTEDDOCTOR] = @CONSULTEDDOCTOR, [CON" +
                "SULTEDTVDOCTOR] = @CONSULTEDTVDOCTOR, [REMARKS] = @REMARKS, [ISDELETED] = @ISDELE" +
                "TED FROM dbo.tbl_diagnosis  JOIN CHANGETABLE(VERSION dbo.tbl_diagnosis, ([IDDIAGN" +
                "OSIS]), (@IDDIAGNOSIS)) CT  ON CT.[IDDIAGNOSIS] = dbo.tbl_diagnosis.[IDDIAGNOSIS]" +
                " WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_V" +
                "ERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT" +
                ".SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; " +
                "IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_diagnosis\')) > @sync_last_r" +
                "eceived_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking inf" +
                "ormation for table \'\'%s\'\'. To recover from this error, the client must reinitial" +
                "ize its local database and try again\',16,3,N\'dbo.tbl_diagnosis\') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDEXAM", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DISEASES", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DISEASESDETAILS", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REFERDHOSPITAL", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CONSULTEDDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@CONSULTEDTVDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REMARKS", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ISDELETED", global::System.Data.SqlDbType.SmallInt));
            // The key value that selects the row. It is used only in CHANGETABLE(VERSION ...) and
            // the join, never in the SET list.
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDIAGNOSIS", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter sqlParameter80 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            sqlParameter80.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(sqlParameter80);
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Looks for a delete of the given key among changes made after the last anchor. A row
            // in the result means the server deleted that key since the client last synced. The
            // row carries the change context and version so the caller can tell who deleted it and
            // when.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[IDDIAGNOSIS], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGET" +
                "ABLE(CHANGES dbo.tbl_diagnosis, @sync_last_received_anchor) CT WHERE (CT.[IDDIAGN" +
                "OSIS] = @IDDIAGNOSIS AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDIAGNOSIS", global::System.Data.SqlDbType.VarChar));
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Returns the server's current row for one key together with its last change context
            // and version. The join with CHANGETABLE(VERSION ...) for @IDDIAGNOSIS limits the
            // result to that single key. A key that no longer exists in the table yields no row.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_diagnosis.[IDDIAGNOSIS], [IDEXAM], [DISEASES], [DISEASESDETAILS], [" +
                "REFERDHOSPITAL], [CONSULTEDDOCTOR], [CONSULTEDTVDOCTOR], [REMARKS], [ISDELETED], CT" +
                ".SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_diagnosis JOIN CHANGETABL" +
                "E(VERSION dbo.tbl_diagnosis, ([IDDIAGNOSIS]), (@IDDIAGNOSIS)) CT  ON CT.[IDDIAGNOS" +
                "IS] = dbo.tbl_diagnosis.[IDDIAGNOSIS]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDIAGNOSIS", global::System.Data.SqlDbType.VarChar));
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            // With @sync_initialized = 0 it returns a full snapshot: every table row whose change
            // in the window after the last anchor did not come from this client, including rows
            // with no change at all because of the LEFT JOIN. That branch has no retention check.
            // Otherwise it returns only inserts whose creation version is at or below the new
            // anchor. For example, with anchors 100 and 150, a row created at version 120 by
            // another client is returned. A row created at 160 is left for the next window.
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_diagnosis.[IDDIAGNOSIS], [IDEXAM], [DISEAS" +
                "ES], [DISEASESDETAILS], [REFERDHOSPITAL], [CONSULTEDDOCTOR], [CONSULTEDTVDOCTOR]," +
                " [REMARKS], [ISDELETED] FROM dbo.tbl_diagnosis LEFT OUTER JOIN CHANGETABLE(CHANGE" +
                "S dbo.tbl_diagnosis, @sync_last_received_anchor) CT ON CT.[IDDIAGNOSIS] = dbo.tbl" +
                "_diagnosis.[IDDIAGNOSIS] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CON" +
                "TEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_diagnosis.[IDDIAGNOSIS" +
                "], [IDEXAM], [DISEASES], [DISEASESDETAILS], [REFERDHOSPITAL], [CONSULTEDDOCTOR], " +
                "[CONSULTEDTVDOCTOR], [REMARKS], [ISDELETED] FROM dbo.tbl_diagnosis JOIN CHANGETAB" +
                "LE(CHANGES dbo.tbl_diagnosis, @sync_last_received_anchor) CT ON CT.[IDDIAGNOSIS] " +
                "= dbo.tbl_diagnosis.[IDDIAGNOSIS] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_C" +
                "HANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT I" +
                "S NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MI" +
                "N_VALID_VERSION(object_id(N\'dbo.tbl_diagnosis\')) > @sync_last_received_anchor RAISERR" +
                "OR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'" +
                "\'%s\'\'. To recover from this error, the client must reinitialize its local databa" +
                "se and try again\',16,3,N\'dbo.tbl_diagnosis\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            // Bit that selects between the snapshot branch and the incremental branch of the
            // insert query.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            // Upper bound of the current window. Capping each query at this version keeps changes
            // that arrive during the sync out of this pass, so a later pass starting from the same
            // value can pick them up.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            // For an uninitialized client the IF is false and the batch returns no result set,
            // since the snapshot already reflects current rows. Otherwise it returns the keys of
            // deletes in the window after the last anchor and up to the new anchor that did not
            // come from this client. Only the key is selected, because the row no longer exists in
            // the table.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[IDDIAGNOSIS] FROM CHANGETABLE(CHANGES d" +
                "bo.tbl_diagnosis, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION =" +
                " \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CON" +
                "TEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACK" +
                "ING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_diagnosis\')) > @sync_last_received_anch" +
                "or RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information f" +
                "or table \'\'%s\'\'. To recover from this error, the client must reinitialize its l" +
                "ocal database and try again\',16,3,N\'dbo.tbl_diagnosis\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            // Same gating as the delete query: nothing is returned until the client is
            // initialized. After that it joins live rows to the changes with operation 'U' in the
            // anchor window, excluding this client's own updates, and then applies the retention
            // check.
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_diagnosis.[IDDIAGNOSIS], [IDEXAM]," +
                " [DISEASES], [DISEASESDETAILS], [REFERDHOSPITAL], [CONSULTEDDOCTOR], [CONSULTEDTV" +
                "DOCTOR], [REMARKS], [ISDELETED] FROM dbo.tbl_diagnosis JOIN CHANGETABLE(CHANGES d" +
                "bo.tbl_diagnosis, @sync_last_received_anchor) CT ON CT.[IDDIAGNOSIS] = dbo.tbl_di" +
                "agnosis.[IDDIAGNOSIS] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSIO" +
                "N <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE" +
                "_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object" +
                "_id(N\'dbo.tbl_diagnosis\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Cha" +
                "nge Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover f" +
                "rom this error, the client must reinitialize its local database and try again\',1" +
                "6,3,N\'dbo.tbl_diagnosis\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            // TableName ties this adapter to the table of that name in the sync runtime.
            this.TableName = "tbl_diagnosis";
        }
    }
}
