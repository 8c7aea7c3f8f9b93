/*
 * Keeps the SQL Server table dbo.tbl_pharmacy in step with sync clients by giving a Sync Framework
 * SyncAdapter its SQL command texts, all built on SQL Server Change Tracking. The constructor
 * first builds three commands that apply client inserts, deletes and updates, two conflict
 * lookups, and three incremental selects that send server changes to the client, then sets the
 * adapter's table name. The apply commands tag their writes with the client id through
 * CHANGE_TRACKING_CONTEXT, and the incremental selects skip rows whose SYS_CHANGE_CONTEXT matches
 * that id, so a client never receives its own changes back.
 */
namespace DBSync
{
    using System.Data;
    using System.Data.SqlClient;
    using Microsoft.Synchronization.Data.Server;

    public class tbl_pharmacySyncAdapter : SyncAdapter
    {
        /// <summary>
        /// All configuration happens here, so a new instance already carries every command and its
        /// table name, with no other state to set.
        /// </summary>
        public tbl_pharmacySyncAdapter()
        {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method by default; set a
        /// breakpoint inside it to inspect the command setup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeCommands()
        {
            // Apply inserts coming from the client.
            SqlCommand insertCommand = new SqlCommand();
            // The insert has no conflict filter; it tags the new row with the client id, reports
            // @@rowcount, and then raises severity 16, state 3 if change tracking has already
            // purged versions newer than @sync_last_received_anchor, since the client's baseline
            // can no longer be trusted.
            insertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_pharmacy ([IDPHARMACY], [PHARMACISTNAME], [NAME], [ADDRESS], [PHONE], [EMAIL], [ISDELETED]) VALUES (@IDPHARMACY, @PHARMACISTNAME, @NAME, @ADDRESS, @PHONE, @EMAIL, @ISDELETED) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy') ";
            insertCommand.CommandType = CommandType.Text;
            insertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            insertCommand.Parameters.Add(new SqlParameter("@IDPHARMACY", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@PHARMACISTNAME", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@ADDRESS", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@PHONE", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@EMAIL", SqlDbType.VarChar));
            insertCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            // Output parameter that the SQL fills from @@rowcount, telling the caller whether the
            // row was written (1) or not (0).
            SqlParameter insertRowCount = new SqlParameter("@sync_row_count", SqlDbType.Int);
            insertRowCount.Direction = ParameterDirection.Output;
            insertCommand.Parameters.Add(insertRowCount);
            // Used only by the cleanup check at the end of the insert text, not by the INSERT
            // itself.
            insertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.InsertCommand = insertCommand;

            // Apply deletes coming from the client.
            SqlCommand deleteCommand = new SqlCommand();
            // The row is deleted only if the client may overwrite it: force write is set, the key
            // has no tracked change, its last change is no newer than the last anchor the client
            // received, or that change came from this same client. For example, with anchor 100, a
            // row changed by another client at version 105 matches none of these, so nothing is
            // deleted and @sync_row_count returns 0; at version 95 it is deleted.
            deleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_pharmacy FROM dbo.tbl_pharmacy JOIN CHANGETABLE(VERSION dbo.tbl_pharmacy, ([IDPHARMACY]), (@IDPHARMACY)) CT  ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy') ";
            deleteCommand.CommandType = CommandType.Text;
            deleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            deleteCommand.Parameters.Add(new SqlParameter("@IDPHARMACY", SqlDbType.VarChar));
            // A value of 1 bypasses every version check in the WHERE clause, so the client's
            // change wins regardless of server edits.
            deleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            deleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter deleteRowCount = new SqlParameter("@sync_row_count", SqlDbType.Int);
            deleteRowCount.Direction = ParameterDirection.Output;
            deleteCommand.Parameters.Add(deleteRowCount);
            this.DeleteCommand = deleteCommand;

            // Apply updates coming from the client.
            SqlCommand updateCommand = new SqlCommand();
            // Uses the same overwrite rule as the delete. It sets only the non-key columns and
            // finds the row through @IDPHARMACY, so a changed key value cannot be applied by this
            // command.
            updateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_pharmacy SET [PHARMACISTNAME] = @PHARMACISTNAME, [NAME] = @NAME, [ADDRESS] = @ADDRESS, [PHONE] = @PHONE, [EMAIL] = @EMAIL, [ISDELETED] = @ISDELETED FROM dbo.tbl_pharmacy  JOIN CHANGETABLE(VERSION dbo.tbl_pharmacy, ([IDPHARMACY]), (@IDPHARMACY)) CT  ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy') ";
            updateCommand.CommandType = CommandType.Text;
            updateCommand.Parameters.Add(new SqlParameter("@PHARMACISTNAME", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@ADDRESS", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@PHONE", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@EMAIL", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            // SqlClient binds text-command parameters by name, so the order here differs from the
            // insert and delete without effect; a misspelled name, though, would leave the SQL
            // variable undeclared.
            updateCommand.Parameters.Add(new SqlParameter("@IDPHARMACY", SqlDbType.VarChar));
            updateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            updateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            updateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter updateRowCount = new SqlParameter("@sync_row_count", SqlDbType.Int);
            updateRowCount.Direction = ParameterDirection.Output;
            updateCommand.Parameters.Add(updateRowCount);
            this.UpdateCommand = updateCommand;

            // Conflict detection: rows deleted on the server.
            SqlCommand conflictDeletedCommand = new SqlCommand();
            // Looks for a delete of this key recorded after @sync_last_received_anchor; an empty
            // result means the server did not delete the row since the client last synced.
            conflictDeletedCommand.CommandText = "SELECT CT.[IDPHARMACY], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.tbl_pharmacy, @sync_last_received_anchor) CT WHERE (CT.[IDPHARMACY] = @IDPHARMACY AND CT.SYS_CHANGE_OPERATION = 'D')";
            conflictDeletedCommand.CommandType = CommandType.Text;
            conflictDeletedCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            conflictDeletedCommand.Parameters.Add(new SqlParameter("@IDPHARMACY", SqlDbType.VarChar));
            this.SelectConflictDeletedRowsCommand = conflictDeletedCommand;

            // Conflict detection: rows updated on the server.
            SqlCommand conflictUpdatedCommand = new SqlCommand();
            // Returns the current server row with its latest change version and context. It has no
            // anchor filter, and the inner join yields nothing once the row has been physically
            // deleted.
            conflictUpdatedCommand.CommandText = "SELECT dbo.tbl_pharmacy.[IDPHARMACY], [PHARMACISTNAME], [NAME], [ADDRESS], [PHONE], [EMAIL], [ISDELETED], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_pharmacy JOIN CHANGETABLE(VERSION dbo.tbl_pharmacy, ([IDPHARMACY]), (@IDPHARMACY)) CT  ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY]";
            conflictUpdatedCommand.CommandType = CommandType.Text;
            conflictUpdatedCommand.Parameters.Add(new SqlParameter("@IDPHARMACY", SqlDbType.VarChar));
            this.SelectConflictUpdatedRowsCommand = conflictUpdatedCommand;

            // Server inserts to send to the client.
            SqlCommand incrementalInsertsCommand = new SqlCommand();
            // When @sync_initialized is 0 (first sync), the LEFT OUTER JOIN sends the whole table,
            // dropping only rows whose change since the anchor came from this client, and skips
            // the cleanup check. Otherwise it sends inserts whose creation version lies after the
            // last anchor (CHANGES returns only later versions) and at or below the new anchor.
            // For example, with anchors 100 and 120, a row created at 110 is sent, and one created
            // at 125 waits for the next sync.
            incrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_pharmacy.[IDPHARMACY], [PHARMACISTNAME], [NAME], [ADDRESS], [PHONE], [EMAIL], [ISDELETED] FROM dbo.tbl_pharmacy LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_pharmacy, @sync_last_received_anchor) CT ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_pharmacy.[IDPHARMACY], [PHARMACISTNAME], [NAME], [ADDRESS], [PHONE], [EMAIL], [ISDELETED] FROM dbo.tbl_pharmacy JOIN CHANGETABLE(CHANGES dbo.tbl_pharmacy, @sync_last_received_anchor) CT ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy')  END ";
            incrementalInsertsCommand.CommandType = CommandType.Text;
            incrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            incrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            incrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            incrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand = incrementalInsertsCommand;

            // Server deletes to send to the client.
            SqlCommand incrementalDeletesCommand = new SqlCommand();
            // Returns no result set on a first sync, because the initial insert select already
            // sent the full table. After that it returns only the keys of rows deleted within the
            // anchor window by anyone other than this client.
            incrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[IDPHARMACY] FROM CHANGETABLE(CHANGES dbo.tbl_pharmacy, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy')  END ";
            incrementalDeletesCommand.CommandType = CommandType.Text;
            incrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            incrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            incrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            incrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalDeletesCommand = incrementalDeletesCommand;

            // Server updates to send to the client.
            SqlCommand incrementalUpdatesCommand = new SqlCommand();
            // Like the delete select, this runs only after initialization. It limits updates to
            // those with versions in the window (last anchor, new anchor], excluding changes made
            // by this client, and then applies the same cleanup check.
            incrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_pharmacy.[IDPHARMACY], [PHARMACISTNAME], [NAME], [ADDRESS], [PHONE], [EMAIL], [ISDELETED] FROM dbo.tbl_pharmacy JOIN CHANGETABLE(CHANGES dbo.tbl_pharmacy, @sync_last_received_anchor) CT ON CT.[IDPHARMACY] = dbo.tbl_pharmacy.[IDPHARMACY] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_pharmacy')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_pharmacy')  END ";
            incrementalUpdatesCommand.CommandType = CommandType.Text;
            incrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            incrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            incrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            incrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = incrementalUpdatesCommand;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeAdapterProperties()
        {
            // The table name this adapter's changes are grouped under; it must match the name the
            // rest of the sync setup uses for this table.
            this.TableName = "tbl_pharmacy";
        }
    }
}
