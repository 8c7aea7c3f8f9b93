/*
 * Sets up a Sync Framework server adapter for dbo.tbl_ultrasonography, whose rows are matched by
 * IDULTRA, on top of SQL Server Change Tracking. The constructor fills in every apply and select
 * command and then sets the table name. The insert, update and delete commands tag their writes
 * with the caller's client id through CHANGE_TRACKING_CONTEXT, so the incremental selects can
 * leave out rows that client wrote itself. Each select reads the change window after
 * @sync_last_received_anchor and up to @sync_new_received_anchor. Most commands raise an error
 * when change tracking has already purged history newer than that last anchor.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.Synchronization.Data.Server;
using Microsoft.Synchronization.Data;

namespace DBSync
{
    public class tbl_ultrasonographySyncAdapter : SyncAdapter
    {
        
        /// <summary>
        /// Once this runs, every command and the table name are set, so a new instance is complete
        /// without further setup.
        /// </summary>
        public tbl_ultrasonographySyncAdapter()
        {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands()
        {
            // The insert does no version check; it is tagged with the client id so
            // SelectIncrementalInserts does not send the row back to the same client.
            this.InsertCommand = new SqlCommand();
            this.InsertCommand.CommandText = 
@";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary)
INSERT INTO dbo.tbl_ultrasonography ([IDULTRA], [IDEXAM], [IDIMAGE], [REMARKS], [ISDELETED]) VALUES (@IDULTRA, @IDEXAM, @IDIMAGE, @REMARKS, @ISDELETED)
SET @sync_row_count = @@rowcount;
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') ";
            this.InsertCommand.CommandType = CommandType.Text;
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new SqlParameter("@IDULTRA", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@IDEXAM", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@IDIMAGE", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@REMARKS", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            // The row count is copied from @@rowcount on the statement right after the DML, before
            // the IF that follows can reset it; a count of 0 tells the provider the change was not
            // applied.
            SqlParameter param = new SqlParameter("@sync_row_count", SqlDbType.Int);
            param.Direction = ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(param);
            // Used only by the cleanup check: if CHANGE_TRACKING_MIN_VALID_VERSION is 120 and this
            // anchor is 100, versions 101 to 119 may already be gone, so RAISERROR with severity
            // 16 fails the batch and the client must reinitialize.
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            // A delete goes through only if forced, if the row has no tracked change, if its last
            // change is at or below the client's anchor, or if the client made that change itself.
            // Example: anchor 100 and another client changed the row at version 105, so nothing is
            // deleted and the count is 0. A key with no row also gives 0, because the join finds
            // nothing.
            this.DeleteCommand = new SqlCommand();
            this.DeleteCommand.CommandText = 
@";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary)
DELETE dbo.tbl_ultrasonography FROM dbo.tbl_ultrasonography JOIN CHANGETABLE(VERSION dbo.tbl_ultrasonography, ([IDULTRA]), (@IDULTRA)) CT  ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA]
WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary))
SET @sync_row_count = @@rowcount;
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') ";
            this.DeleteCommand.CommandType = CommandType.Text;
            // SqlClient binds these by name for a text command, so their order need not follow the
            // SQL text.
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@IDULTRA", SqlDbType.VarChar));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter param1 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            param1.Direction = ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(param1);
            // Uses the same guard as the delete, so a stale client update is refused rather than
            // overwriting a newer server change. IDULTRA is only matched, never set, because it is
            // the join key into CHANGETABLE.
            this.UpdateCommand = new SqlCommand();
            this.UpdateCommand.CommandText = 
@";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary)
UPDATE dbo.tbl_ultrasonography SET [IDEXAM] = @IDEXAM, [IDIMAGE] = @IDIMAGE, [REMARKS] = @REMARKS, [ISDELETED] = @ISDELETED FROM dbo.tbl_ultrasonography  JOIN CHANGETABLE(VERSION dbo.tbl_ultrasonography, ([IDULTRA]), (@IDULTRA)) CT  ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA]
WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary))
SET @sync_row_count = @@rowcount;
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') ";
            this.UpdateCommand.CommandType = CommandType.Text;
            this.UpdateCommand.Parameters.Add(new SqlParameter("@IDEXAM", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@IDIMAGE", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@REMARKS", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@IDULTRA", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter param2 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            param2.Direction = ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(param2);
            // Looks up a tombstone for one key since the client's anchor, for the case where an
            // update or delete found no row because it was deleted on the server.
            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[IDULTRA], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.tbl_ultrasonography, @sync_last_received_anchor) CT" +
                " WHERE (CT.[IDULTRA] = @IDULTRA AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@IDULTRA", SqlDbType.VarChar));
            // Returns the server's current row with its last change version and context for one
            // key, giving the server side of a conflict.
            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = 
@"SELECT dbo.tbl_ultrasonography.[IDULTRA], [IDEXAM], [IDIMAGE], [REMARKS], [ISDELETED], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION
FROM dbo.tbl_ultrasonography JOIN CHANGETABLE(VERSION dbo.tbl_ultrasonography, ([IDULTRA]), (@IDULTRA)) CT  ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA]";
            this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@IDULTRA", SqlDbType.VarChar));
            // With @sync_initialized = 0 the whole table is sent, since a LEFT JOIN keeps rows
            // that have no change record, minus rows whose latest change came from this client.
            // Otherwise only net inserts in the window are sent. Example: last anchor 100 and new
            // anchor 150; a row created at 160 is held back and sent on the next run when the last
            // anchor is 150. The cleanup check runs only in the ELSE branch, so a first download
            // never raises it.
            this.SelectIncrementalInsertsCommand = new SqlCommand();
            this.SelectIncrementalInsertsCommand.CommandText = 
@"IF @sync_initialized = 0
SELECT dbo.tbl_ultrasonography.[IDULTRA], [IDEXAM], [IDIMAGE], [REMARKS], [ISDELETED] FROM dbo.tbl_ultrasonography LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_ultrasonography, @sync_last_received_anchor) CT ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)
ELSE 
BEGIN
SELECT dbo.tbl_ultrasonography.[IDULTRA], [IDEXAM], [IDIMAGE], [REMARKS], [ISDELETED] FROM dbo.tbl_ultrasonography JOIN CHANGETABLE(CHANGES dbo.tbl_ultrasonography, @sync_last_received_anchor) CT ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary));
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') 
END";
            this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            // A client that has never synchronized gets no deletes. The window is measured with
            // SYS_CHANGE_VERSION, because a deleted row has no creation version to compare.
            this.SelectIncrementalDeletesCommand = new SqlCommand();
            this.SelectIncrementalDeletesCommand.CommandText = 
@"IF @sync_initialized > 0
BEGIN
SELECT CT.[IDULTRA] FROM CHANGETABLE(CHANGES dbo.tbl_ultrasonography, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary));
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') 
END";
            this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            // CHANGETABLE(CHANGES) reports one net operation per key, so a row both inserted and
            // updated after the anchor shows as 'I' and reaches the client only through the insert
            // command, never also as an update.
            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = 
@"IF @sync_initialized > 0
BEGIN
SELECT dbo.tbl_ultrasonography.[IDULTRA], [IDEXAM], [IDIMAGE], [REMARKS], [ISDELETED] FROM dbo.tbl_ultrasonography JOIN CHANGETABLE(CHANGES dbo.tbl_ultrasonography, @sync_last_received_anchor) CT ON CT.[IDULTRA] = dbo.tbl_ultrasonography.[IDULTRA] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary));
IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_ultrasonography')) > @sync_last_received_anchor
    RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again', 16, 3, N'dbo.tbl_ultrasonography') 
END";
            this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties()
        {
            // The name is given without the dbo schema, unlike the SQL text; the provider uses
            // this name, not the SQL, to tell which table the adapter serves.
            this.TableName = "tbl_ultrasonography";
        }
    }
}
