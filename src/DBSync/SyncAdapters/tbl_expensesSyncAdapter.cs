/*
 * Maps the expenses table between a SQL Server database and a sync client using SQL Server Change
 * Tracking. The constructor fills in the eight command slots of the base SyncAdapter and then sets
 * the table name the sync runtime uses to find this adapter. Three commands apply rows arriving
 * from a client, two read the server's current row or tombstone when an apply touches no row, and
 * three enumerate the server's changes between two anchors. Every command is built from named
 * parameters, such as @sync_client_id_binary, @sync_last_received_anchor and
 * @sync_new_received_anchor, that the runtime fills in before it runs them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Diagnostics;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;
using Microsoft.Synchronization.Data.SqlServerCe;
namespace DBSync {
    /// <summary>
    /// Adapter for a single table keyed by the NVarChar column ID; its commands hold no state of
    /// their own between calls, since each run gets its values only through parameters.
    /// </summary>
    public class tbl_expensesSyncAdapter : SyncAdapter {
        
        /// <summary>
        /// Builds the commands first and then sets the table name; each step writes separate base
        /// properties, so the order between them does not matter.
        /// </summary>
        public tbl_expensesSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }

        /// <summary>
        /// The debugger steps over this method, so breakpoints set inside it are not hit during
        /// normal stepping.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            // The apply commands all start with WITH CHANGE_TRACKING_CONTEXT, which stamps the
            // client id on the change tracking row each write creates. The select commands skip
            // changes carrying that same id, so a client is never sent back its own edits.
            this.InsertCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // Inserts without any version check because the key cannot yet have a server version.
            // @@rowcount is copied into @sync_row_count before the cleanup check, so a duplicate
            // key that fails the insert never reaches the SET.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_" +
                "expenses ([ID], [AMOUNT], [ADD_DATE], [REMARK], [INSERT_DATE], [UPDATE_DATE], [F" +
                "KY_DRIVE], [FKY_EXPENSE]) VALUES (@ID, @AMOUNT, @ADD_DATE, @REMARK, @INSERT_DATE" +
                ", @UPDATE_DATE, @FKY_DRIVE, @FKY_EXPENSE) SET @sync_row_count = @@rowcount; IF CH" +
                "ANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_expenses\')) > @sync_last_rec" +
                "eived_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking info" +
                "rmation for table \'\'%s\'\'. To recover from this error, the client must reinitial" +
                "ize its local database and try again\',16,3,N\'dbo.tbl_expenses\') ";
            this.InsertCommand.CommandType = System.Data.CommandType.Text;
            // SqlCommand binds parameters by name, so the order of the Add calls need not follow
            // the order of the placeholders in the SQL text.
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam1 = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam1)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam2 = new System.Data.SqlClient.SqlParameter("@AMOUNT", System.Data.SqlDbType.Decimal);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam2)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam3 = new System.Data.SqlClient.SqlParameter("@ADD_DATE", System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam3)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam4 = new System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam4)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam5 = new System.Data.SqlClient.SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam5)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam6 = new System.Data.SqlClient.SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam6)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam7 = new System.Data.SqlClient.SqlParameter("@FKY_DRIVE", System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam7)));
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam8 = new System.Data.SqlClient.SqlParameter("@FKY_EXPENSE", System.Data.SqlDbType.NVarChar);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam8)));
            // Output parameter the runtime reads after execution; a count of 0 tells it the row
            // was not written, and it then runs the conflict select commands.
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam9 = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            tbl_expensesInsertCommandParam9.Direction = System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam9)));
            // If change tracking has already purged versions newer than this anchor, the batch
            // raises a severity 16 error telling the client to reinitialize. For example, a
            // minimum valid version of 500 against an anchor of 400 fails.
            System.Data.SqlClient.SqlParameter tbl_expensesInsertCommandParam10 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.InsertCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesInsertCommandParam10)));
            // Deletes the row only if it passes the same conflict filter the update uses, so a row
            // changed on the server since the client's last sync is left in place.
            this.DeleteCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // CHANGETABLE(VERSION ...) yields the latest tracked version and context for the one
            // key @ID. The delete goes ahead if a write is forced, the row has no tracked change,
            // its version is at or below the client's last anchor, or its last change came from
            // this same client. Example: with anchor 100, a row changed at version 105 by another
            // client fails every test unless @sync_force_write is 1, so 0 rows are deleted.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_expenses" +
                " FROM dbo.tbl_expenses JOIN CHANGETABLE(VERSION dbo.tbl_expenses, ([ID]), (@ID)) " +
                "CT  ON CT.[ID] = dbo.tbl_expenses.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHAN" +
                "GE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT." +
                "SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary" +
                ")) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_" +
                "id(N\'dbo.tbl_expenses\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Ch" +
                "ange Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover f" +
                "rom this error, the client must reinitialize its local database and try again\',1" +
                "6,3,N\'dbo.tbl_expenses\') ";
            this.DeleteCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter tbl_expensesDeleteCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.DeleteCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesDeleteCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesDeleteCommandParam1 = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar);
            this.DeleteCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesDeleteCommandParam1)));
            // Bit that lets the runtime bypass the version filter, for example when it retries an
            // apply after a conflict has been resolved in the client's favour.
            System.Data.SqlClient.SqlParameter tbl_expensesDeleteCommandParam2 = new System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit);
            this.DeleteCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesDeleteCommandParam2)));
            System.Data.SqlClient.SqlParameter tbl_expensesDeleteCommandParam3 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.DeleteCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesDeleteCommandParam3)));
            // Reports the number of deleted rows; 0 means the filter or a missing key stopped the
            // delete.
            System.Data.SqlClient.SqlParameter tbl_expensesDeleteCommandParam4 = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            tbl_expensesDeleteCommandParam4.Direction = System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesDeleteCommandParam4)));
            // Overwrites every non-key column of the row named by @ID, guarded by the same
            // four-way filter as the delete.
            this.UpdateCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // The join to CHANGETABLE(VERSION ...) limits the update to the single row @ID. The
            // WHERE clause is identical to the delete's, so an update and a delete of the same
            // server-changed row are both refused. For example, an update arriving with anchor 200
            // for a row last changed by this client at version 210 still applies, because the
            // context matches the client's id.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_expens" +
                "es SET [AMOUNT] = @AMOUNT, [ADD_DATE] = @ADD_DATE, [REMARK] = @REMARK, [INSERT_DA" +
                "TE] = @INSERT_DATE, [UPDATE_DATE] = @UPDATE_DATE, [FKY_DRIVE] = @FKY_DRIVE, [FKY_" +
                "EXPENSE] = @FKY_EXPENSE FROM dbo.tbl_expenses  JOIN CHANGETABLE(VERSION dbo.tbl_e" +
                "xpenses, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_expenses.[ID] WHERE (@sync_force" +
                "_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_las" +
                "t_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT " +
                "= @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MI" +
                "N_VALID_VERSION(object_id(N\'dbo.tbl_expenses\')) > @sync_last_received_anchor RAIS" +
                "ERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table" +
                " \'\'%s\'\'. To recover from this error, the client must reinitialize its local datab" +
                "ase and try again\',16,3,N\'dbo.tbl_expenses\') ";
            this.UpdateCommand.CommandType = System.Data.CommandType.Text;
            // Value parameters carry the client's new column values; AMOUNT is Decimal and the
            // date columns are DateTime to match how the SQL text uses them.
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam0 = new System.Data.SqlClient.SqlParameter("@AMOUNT", System.Data.SqlDbType.Decimal);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam1 = new System.Data.SqlClient.SqlParameter("@ADD_DATE", System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam1)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam2 = new System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam2)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam3 = new System.Data.SqlClient.SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam3)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam4 = new System.Data.SqlClient.SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam4)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam5 = new System.Data.SqlClient.SqlParameter("@FKY_DRIVE", System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam5)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam6 = new System.Data.SqlClient.SqlParameter("@FKY_EXPENSE", System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam6)));
            // The key identifies the row both in the UPDATE target and in the CHANGETABLE lookup,
            // so the two always refer to the same record.
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam7 = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam7)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam8 = new System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam8)));
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam9 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam9)));
            // Needed twice here, once for CHANGE_TRACKING_CONTEXT and once to compare against the
            // row's last change context in the filter.
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam10 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam10)));
            // Set to 0 when the filter rejects the row or the key does not exist, which the
            // runtime handles as a conflict.
            System.Data.SqlClient.SqlParameter tbl_expensesUpdateCommandParam11 = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            tbl_expensesUpdateCommandParam11.Direction = System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesUpdateCommandParam11)));
            // Looks for a server-side delete of @ID recorded after the client's last anchor; it
            // returns no row if the key was not deleted in that window.
            this.SelectConflictDeletedRowsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // CHANGETABLE(CHANGES ..., anchor) lists only net changes newer than the anchor, so a
            // delete at version 90 is invisible when the anchor is 100.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CH" +
                "ANGES dbo.tbl_expenses, @sync_last_received_anchor) CT WHERE (CT.[ID] = @ID AND C" +
                "T.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter tbl_expensesSelectConflictDeletedRowsCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectConflictDeletedRowsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectConflictDeletedRowsCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectConflictDeletedRowsCommandParam1 = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar);
            this.SelectConflictDeletedRowsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectConflictDeletedRowsCommandParam1)));
            // Returns the server's current copy of @ID along with its last change context and
            // version, so the runtime can compare both sides of an update conflict.
            this.SelectConflictUpdatedRowsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // The inner join drops keys with no matching row in the base table, so a row deleted
            // on the server yields an empty result here and is found by the deleted-rows command
            // instead.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_expenses.[ID], [AMOUNT], [ADD_DATE], [REMARK], [INSERT_DATE], [U" +
                "PDATE_DATE], [FKY_DRIVE], [FKY_EXPENSE], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VER" +
                "SION FROM dbo.tbl_expenses JOIN CHANGETABLE(VERSION dbo.tbl_expenses, ([ID]), (@I" +
                "D)) CT  ON CT.[ID] = dbo.tbl_expenses.[ID]";
            this.SelectConflictUpdatedRowsCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter tbl_expensesSelectConflictUpdatedRowsCommandParam0 = new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar);
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectConflictUpdatedRowsCommandParam0)));
            // Produces the inserts the client downloads, with separate behaviour for a first sync
            // and for later syncs.
            this.SelectIncrementalInsertsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // When @sync_initialized is 0, the batch returns the whole table, and the LEFT OUTER
            // JOIN keeps rows with no tracked change; only rows whose latest change came from this
            // client are left out, and no cleanup check runs. Otherwise it returns rows first
            // inserted after the last anchor and at or before the new anchor. For example, with
            // anchors 100 and 120, a row created at 110 is sent, while one created at 125 waits
            // for the next sync. A row inserted and then updated inside the window is reported as
            // net operation I, so it arrives here and not among the updates.
            this.SelectIncrementalInsertsCommand.CommandText = @"IF @sync_initialized = 0 SELECT dbo.tbl_expenses.[ID], [AMOUNT], [ADD_DATE], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_DRIVE], [FKY_EXPENSE] FROM dbo.tbl_expenses LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_expenses, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_expenses.[ID] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_expenses.[ID], [AMOUNT], [ADD_DATE], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_DRIVE], [FKY_EXPENSE] FROM dbo.tbl_expenses JOIN CHANGETABLE(CHANGES dbo.tbl_expenses, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_expenses.[ID] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_expenses')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_expenses')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = System.Data.CommandType.Text;
            // 0 marks a client that has never synchronized this table; every select command
            // branches on it.
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalInsertsCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit);
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalInsertsCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalInsertsCommandParam1 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalInsertsCommandParam1)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalInsertsCommandParam2 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalInsertsCommandParam2)));
            // Upper bound of the window, fixed by the runtime for the whole session, so the
            // insert, update and delete selects all read the same range of versions.
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalInsertsCommandParam3 = new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalInsertsCommandParam3)));
            // Produces the keys of rows deleted on the server, for the client to remove.
            this.SelectIncrementalDeletesCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // On a first sync the IF skips the body and no result set comes back, because the
            // full-table insert select already gives the client the complete current state.
            // Afterwards it lists net deletes with versions above the last anchor and at most the
            // new anchor that were not made by this client, then runs the cleanup check.
            this.SelectIncrementalDeletesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.tbl_expenses, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_expenses')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_expenses')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalDeletesCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit);
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalDeletesCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalDeletesCommandParam1 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalDeletesCommandParam1)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalDeletesCommandParam2 = new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalDeletesCommandParam2)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalDeletesCommandParam3 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalDeletesCommandParam3)));
            // Produces rows updated on the server since the last sync, with their current column
            // values.
            this.SelectIncrementalUpdatesCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            // Only net operation U is picked up, and SYS_CHANGE_VERSION is checked here where the
            // insert select checks the creation version. The inner join needs the row to still
            // exist, and a row that was later deleted appears as D in the change table anyway.
            // Example: anchors 100 and 120, a row last updated at 115 by another client is
            // returned, but one updated at 115 by this client is skipped.
            this.SelectIncrementalUpdatesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_expenses.[ID], [AMOUNT], [ADD_DATE], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_DRIVE], [FKY_EXPENSE] FROM dbo.tbl_expenses JOIN CHANGETABLE(CHANGES dbo.tbl_expenses, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_expenses.[ID] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_expenses')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_expenses')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalUpdatesCommandParam0 = new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalUpdatesCommandParam0)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalUpdatesCommandParam1 = new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalUpdatesCommandParam1)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalUpdatesCommandParam2 = new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalUpdatesCommandParam2)));
            System.Data.SqlClient.SqlParameter tbl_expensesSelectIncrementalUpdatesCommandParam3 = new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary);
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDbDataParameter)(tbl_expensesSelectIncrementalUpdatesCommandParam3)));
        }

        /// <summary>
        /// Also hidden from the debugger's stepping.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            // The sync runtime pairs this adapter with the sync table of the same name, so this
            // string must match the name used for the table in the synchronization setup.
            this.TableName = "tbl_expenses";
        }
    }
}
