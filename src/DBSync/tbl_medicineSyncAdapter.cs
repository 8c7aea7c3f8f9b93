/*
 * Defines a sync adapter that lets a server-side synchronization provider read and write rows of
 * dbo.tbl_medicine through SQL Server change tracking. The constructor builds every SQL command
 * once and sets the table name. The provider then fills the @sync_-prefixed session parameters
 * (anchors, client id, initialized flag, force-write flag) and the column parameters by name. The
 * three incremental selects return changes made after the last received anchor and up to the new
 * one, skipping changes tagged with the requesting client's id. The insert, update and delete
 * commands tag their own writes with that id through CHANGE_TRACKING_CONTEXT and report affected
 * rows in @sync_row_count, and the two conflict selects read the server's side of a key.
 */
namespace DBSync { 
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    
    
    /// <summary>
    /// Inheriting SyncAdapter lets this class carry the command properties the provider runs for
    /// one table. Nothing else is stored here.
    /// </summary>
    public class tbl_medicineSyncAdapter : SyncAdapter {
        
        /// <summary>
        /// Both initializers run here, so the adapter is fully configured before any provider can
        /// use it.
        /// </summary>
        public tbl_medicineSyncAdapter() {
            InitializeCommands();
            InitializeAdapterProperties();
        }
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this setup code.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands() {
            // -- InsertCommand --
            this.InsertCommand = new SqlCommand();
            // Wrapping the insert in CHANGE_TRACKING_CONTEXT stamps the new row's tracking entry
            // with the client id. The incremental selects later exclude it, so the row is not sent
            // back to the client that sent it. The insert has no conflict filter. The
            // change-tracking retention check runs after the write: if the oldest version still
            // kept for the table is greater than the client's last anchor, error 16 is raised
            // because the history since that anchor is gone.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_medicine" +
                " ([IDMEDICINE], [IDPRESCRIPTION], [NAME], [CODE], [COMPANY], [PRICE], [DOSAGE], [U" +
                "SAGEMETHOD], [TOTALAMOUNT], [REMARKS], [ISDELETED]) VALUES (@IDMEDICINE, @IDPRESCR" +
                "IPTION, @NAME, @CODE, @COMPANY, @PRICE, @DOSAGE, @USAGEMETHOD, @TOTALAMOUNT, @REMA" +
                "RKS, @ISDELETED) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID" +
                "_VERSION(object_id(N\'dbo.tbl_medicine\')) > @sync_last_received_anchor RAISERROR " +
                "(N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s" +
                "\'\'. To recover from this error, the client must reinitialize its local database " +
                "and try again\',16,3,N\'dbo.tbl_medicine\') ";
            this.InsertCommand.CommandType = System.Data.CommandType.Text;
            // SqlClient binds parameters by name, so the order of the Add calls does not have to
            // match the order they appear in the SQL text.
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            // The VarChar parameters are given no Size, so SqlClient sizes each one from the value
            // it is bound to at execution time. PRICE and TOTALAMOUNT are sent as strings like the
            // other text columns.
            this.InsertCommand.Parameters.Add(new SqlParameter("@IDMEDICINE", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@IDPRESCRIPTION", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@COMPANY", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@PRICE", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@DOSAGE", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@USAGEMETHOD", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@TOTALAMOUNT", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@REMARKS", SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            // This output parameter receives @@rowcount from the batch, so the caller can see how
            // many rows the insert affected.
            SqlParameter syncRowCountParam2 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            syncRowCountParam2.Direction = System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(syncRowCountParam2);
            // The insert SQL uses this anchor only in the retention check. The insert itself does
            // not depend on it.
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            // -- DeleteCommand --
            this.DeleteCommand = new SqlCommand();
            // CHANGETABLE(VERSION ...) returns the latest tracked version and context for the one
            // key in @IDMEDICINE. The delete proceeds only when one of these holds: the write is
            // forced; the row has no tracked version; its last change is at or before the client's
            // anchor; or the last change was made by this same client. Example: with an anchor of
            // 100, a server change at version 90 passes, but one at 120 from another client does
            // not. In that case @sync_row_count comes back 0.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_medicine FROM" +
                " dbo.tbl_medicine JOIN CHANGETABLE(VERSION dbo.tbl_medicine, ([IDMEDICINE]), (@ID" +
                "MEDICINE)) CT  ON CT.[IDMEDICINE] = dbo.tbl_medicine.[IDMEDICINE] WHERE (@sync_f" +
                "orce_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync" +
                "_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONT" +
                "EXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRA" +
                "CKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_medicine\')) > @sync_last_received_anch" +
                "or RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information f" +
                "or table \'\'%s\'\'. To recover from this error, the client must reinitialize its loc" +
                "al database and try again\',16,3,N\'dbo.tbl_medicine\') ";
            this.DeleteCommand.CommandType = System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@IDMEDICINE", SqlDbType.VarChar));
            // The provider sets this bit to 1 to make the WHERE clause true regardless of change
            // versions.
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter syncRowCountParam1 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            syncRowCountParam1.Direction = System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(syncRowCountParam1);
            // -- UpdateCommand --
            this.UpdateCommand = new SqlCommand();
            // Uses the same key lookup and the same version filter as the delete, so an update is
            // also skipped when another party changed the row after the client's anchor.
            // IDMEDICINE is used only to find the row and is never assigned. Every other column,
            // including ISDELETED, is overwritten with the incoming values.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_medicine SE" +
                "T [IDPRESCRIPTION] = @IDPRESCRIPTION, [NAME] = @NAME, [CODE] = @CODE, [COMPANY] = " +
                "@COMPANY, [PRICE] = @PRICE, [DOSAGE] = @DOSAGE, [USAGEMETHOD] = @USAGEMETHOD, [TOT" +
                "ALAMOUNT] = @TOTALAMOUNT, [REMARKS] = @REMARKS, [ISDELETED] = @ISDELETED FROM dbo.t" +
                "bl_medicine  JOIN CHANGETABLE(VERSION dbo.tbl_medicine, ([IDMEDICINE]), (@IDMEDIC" +
                "INE)) CT  ON CT.[IDMEDICINE] = dbo.tbl_medicine.[IDMEDICINE] WHERE (@sync_force_" +
                "write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last" +
                "_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT =" +
                " @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING" +
                "_MIN_VALID_VERSION(object_id(N\'dbo.tbl_medicine\')) > @sync_last_received_anchor" +
                " RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for t" +
                "able \'\'%s\'\'. To recover from this error, the client must reinitialize its local da" +
                "tabase and try again\',16,3,N\'dbo.tbl_medicine\') ";
            this.UpdateCommand.CommandType = System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new SqlParameter("@IDPRESCRIPTION", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@COMPANY", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@PRICE", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@DOSAGE", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@USAGEMETHOD", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@TOTALAMOUNT", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@REMARKS", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@ISDELETED", SqlDbType.SmallInt));
            // @IDMEDICINE feeds only the CHANGETABLE key and the join. @sync_client_id_binary is
            // added last here but still binds by name to the context clause.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@IDMEDICINE", SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter syncRowCountParam3 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            syncRowCountParam3.Direction = System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(syncRowCountParam3);
            // -- SelectConflictDeletedRowsCommand --
            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            // Reads the tracking entry for one key when it was deleted after the client's anchor,
            // along with the context and version of that delete. A key that was not deleted, or
            // was deleted at or before the anchor, returns no rows.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[IDMEDICINE], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETA" +
                "BLE(CHANGES dbo.tbl_medicine, @sync_last_received_anchor) CT WHERE (CT.[IDMEDICINE" +
                "] = @IDMEDICINE AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@IDMEDICINE", SqlDbType.VarChar));
            // -- SelectConflictUpdatedRowsCommand --
            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            // Returns the current server row for one key together with its latest change context
            // and version. Unlike the deleted-rows query it takes no anchor, so it reports the
            // row's state whenever it last changed.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_medicine.[IDMEDICINE], [IDPRESCRIPTION], [NAME], [CODE], [COMPANY]," +
                " [PRICE], [DOSAGE], [USAGEMETHOD], [TOTALAMOUNT], [REMARKS], [ISDELETED], CT.SYS_CH" +
                "ANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_medicine JOIN CHANGETABLE(VERS" +
                "ION dbo.tbl_medicine, ([IDMEDICINE]), (@IDMEDICINE)) CT  ON CT.[IDMEDICINE] = db" +
                "o.tbl_medicine.[IDMEDICINE]";
            this.SelectConflictUpdatedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@IDMEDICINE", SqlDbType.VarChar));
            // -- SelectIncrementalInsertsCommand --
            this.SelectIncrementalInsertsCommand = new SqlCommand();
            // On the first sync (@sync_initialized = 0), the LEFT OUTER JOIN returns every row in
            // the table. Unchanged rows have a NULL context and pass the filter; only rows whose
            // tracked change came from this client are dropped. On later syncs, only rows first
            // inserted after the last anchor and no later than the new anchor are returned.
            // Example: last anchor 100 and new anchor 150 include a row created at 120 by another
            // client, while a row created at 160 waits for the next sync. The retention check runs
            // only in the later-sync branch.
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_medicine.[IDMEDICINE], [IDPRESCRIPTION], [" +
                "NAME], [CODE], [COMPANY], [PRICE], [DOSAGE], [USAGEMETHOD], [TOTALAMOUNT], [REMARKS" +
                "], [ISDELETED] FROM dbo.tbl_medicine LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_m" +
                "edicine, @sync_last_received_anchor) CT ON CT.[IDMEDICINE] = dbo.tbl_medicine.[IDM" +
                "EDICINE] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_cl" +
                "ient_id_binary) ELSE  BEGIN SELECT dbo.tbl_medicine.[IDMEDICINE], [IDPRESCRIPTION" +
                "], [NAME], [CODE], [COMPANY], [PRICE], [DOSAGE], [USAGEMETHOD], [TOTALAMOUNT], [RE" +
                "MARKS], [ISDELETED] FROM dbo.tbl_medicine JOIN CHANGETABLE(CHANGES dbo.tbl_medicin" +
                "e, @sync_last_received_anchor) CT ON CT.[IDMEDICINE] = dbo.tbl_medicine.[IDMEDICIN" +
                "E] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sy" +
                "nc_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT" +
                " <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'d" +
                "bo.tbl_medicine\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tr" +
                "acking has cleaned up tracking information for table \'\'%s\'\'. To recover from thi" +
                "s error, the client must reinitialize its local database and try again\',16,3,N\'d" +
                "bo.tbl_medicine\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = System.Data.CommandType.Text;
            // Bit parameter; 0 selects the full-table branch above and any other value selects the
            // incremental branch.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            // -- SelectIncrementalDeletesCommand --
            this.SelectIncrementalDeletesCommand = new SqlCommand();
            // Deletes are returned only when the client is already initialized, so a first sync
            // gets no result set here. Only the key is selected, since the row no longer exists.
            // The anchor window and own-client exclusion match the inserts query, using
            // SYS_CHANGE_VERSION because the row's last change is the delete.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[IDMEDICINE] FROM CHANGETABLE(CHANGE" +
                "S dbo.tbl_medicine, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION" +
                " = \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CO" +
                "NTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRA" +
                "CKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_medicine\')) > @sync_last_received_anch" +
                "or RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information f" +
                "or table \'\'%s\'\'. To recover from this error, the client must reinitialize its loc" +
                "al database and try again\',16,3,N\'dbo.tbl_medicine\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            // -- SelectIncrementalUpdatesCommand --
            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            // Selects rows whose net change since the last anchor is an update and whose latest
            // version is no later than the new anchor, excluding the client's own changes. A row
            // both inserted and updated inside the window reports the operation 'I' from
            // CHANGETABLE(CHANGES), so it comes through the inserts query instead of this one.
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_medicine.[IDMEDICINE], [IDPRESCR" +
                "IPTION], [NAME], [CODE], [COMPANY], [PRICE], [DOSAGE], [USAGEMETHOD], [TOTALAMOUNT]" +
                ", [REMARKS], [ISDELETED] FROM dbo.tbl_medicine JOIN CHANGETABLE(CHANGES dbo.tbl_me" +
                "dicine, @sync_last_received_anchor) CT ON CT.[IDMEDICINE] = dbo.tbl_medicine.[IDMED" +
                "ICINE] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_r" +
                "eceived_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync" +
                "_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_med" +
                "icine\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking h" +
                "as cleaned up tracking information for table \'\'%s\'\'. To recover from this error," +
                " the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_med" +
                "icine\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            // The provider matches the adapter to the client table by this name, so it has to stay
            // the same as the synchronized table's name.
            this.TableName = "tbl_medicine";
        }
    }
}
