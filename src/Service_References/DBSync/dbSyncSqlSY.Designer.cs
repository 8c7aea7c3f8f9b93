namespace DBSync {
    
    
    /// <summary>
    /// Provides the synchronization adapter for the tbl_issue_medicine table.
    /// </summary>
    public class tbl_issue_medicineSyncAdapter : Microsoft.Synchronization.Data.Server.SyncAdapter {
        
        #region SyncAdapter Constructor
        /// <summary>
        /// Initializes the Command and Connection properties of the synchronization adapter.
        /// </summary>
        public tbl_issue_medicineSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion
        #region Command Initialization
        /// <summary>
        /// Initializes the SQL commands used for synchronization.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands() {
            this.InsertCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.InsertCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_issue_medicine ([ID], [DOSAGE], [UNIT], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_PLACE], [FKY_MEDICINE]) VALUES (@ID, @DOSAGE, @UNIT, @REMARK, @INSERT_DATE, @UPDATE_DATE, @FKY_PLACE, @FKY_MEDICINE) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_issue_medicine')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_issue_medicine') ";
            this.InsertCommand.CommandType = System.Data.CommandType.Text;
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@DOSAGE", System.Data.SqlDbType.Float))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@UNIT", System.Data.SqlDbType.NVarChar))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@FKY_PLACE", System.Data.SqlDbType.NVarChar))));
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@FKY_MEDICINE", System.Data.SqlDbType.NVarChar))));
            System.Data.SqlClient.SqlParameter insertRowCountParameter = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            insertRowCountParameter.Direction = System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(insertRowCountParameter);
            this.InsertCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.DeleteCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.DeleteCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_issue_medicine FROM dbo.tbl_issue_medicine JOIN CHANGETABLE(VERSION dbo.tbl_issue_medicine, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_issue_medicine.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_issue_medicine')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_issue_medicine') ";
            this.DeleteCommand.CommandType = System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
            this.DeleteCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar))));
            this.DeleteCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit))));
            this.DeleteCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            System.Data.SqlClient.SqlParameter deleteRowCountParameter = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            deleteRowCountParameter.Direction = System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(deleteRowCountParameter);
            this.UpdateCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.UpdateCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_issue_medicine SET [DOSAGE] = @DOSAGE, [UNIT] = @UNIT, [REMARK] = @REMARK, [INSERT_DATE] = @INSERT_DATE, [UPDATE_DATE] = @UPDATE_DATE, [FKY_PLACE] = @FKY_PLACE, [FKY_MEDICINE] = @FKY_MEDICINE FROM dbo.tbl_issue_medicine  JOIN CHANGETABLE(VERSION dbo.tbl_issue_medicine, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_issue_medicine.[ID] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.tbl_issue_medicine')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.tbl_issue_medicine') ";
            this.UpdateCommand.CommandType = System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@DOSAGE", System.Data.SqlDbType.Float))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@UNIT", System.Data.SqlDbType.NVarChar))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@REMARK", System.Data.SqlDbType.NVarChar))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@INSERT_DATE", System.Data.SqlDbType.DateTime))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@UPDATE_DATE", System.Data.SqlDbType.DateTime))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@FKY_PLACE", System.Data.SqlDbType.NVarChar))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@FKY_MEDICINE", System.Data.SqlDbType.NVarChar))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_force_write", System.Data.SqlDbType.Bit))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.UpdateCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
            System.Data.SqlClient.SqlParameter updateRowCountParameter = new System.Data.SqlClient.SqlParameter("@sync_row_count", System.Data.SqlDbType.Int);
            updateRowCountParameter.Direction = System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(updateRowCountParameter);
            this.SelectConflictDeletedRowsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[ID], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CH" +
                "ANGES dbo.tbl_issue_medicine, @sync_last_received_anchor) CT WHERE (CT.[ID] = @I" +
                "D AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar))));
            this.SelectConflictUpdatedRowsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_issue_medicine.[ID], [DOSAGE], [UNIT], [REMARK], [INSERT_DATE], [" +
                "UPDATE_DATE], [FKY_PLACE], [FKY_MEDICINE], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_" +
                "VERSION FROM dbo.tbl_issue_medicine JOIN CHANGETABLE(VERSION dbo.tbl_issue_medic" +
                "ine, ([ID]), (@ID)) CT  ON CT.[ID] = dbo.tbl_issue_medicine.[ID]";
            this.SelectConflictUpdatedRowsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar))));
            this.SelectIncrementalInsertsCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_issue_medicine.[ID], [DOSAGE], [UNIT], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_PLACE], [FKY_MEDICINE] FROM dbo.tbl_issue_medicine LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_issue_medicine, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_issue_medicine.[ID] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_issue_medicine.[ID], [DOSAGE], [UNIT], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_PLACE], [FKY_MEDICINE] FROM dbo.tbl_issue_medicine JOIN CHANGETABLE(CHANGES dbo.tbl_issue_medicine, @sync_last_received_anchor) CT ON CT.[ID] = dbo.tbl_issue_medicine.[ID] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_issue_medicine\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_issue_medicine\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = System.Data.CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit))));
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
            this.SelectIncrementalInsertsCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalDeletesCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[ID] FROM CHANGETABLE(CHANGES dbo.tbl_" +
                "issue_medicine, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION =" +
                " \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_" +
                "CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_" +
                "TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_issue_medicine\')) > @sync_last_r" +
                "eceived_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking" +
                " information for table \'\'%s\'\'. To recover from this error, the client must reini" +
                "tialize its local database and try again\',16,3,N\'dbo.tbl_issue_medicine\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit))));
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalDeletesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
            this.SelectIncrementalUpdatesCommand = ((System.Data.IDbCommand)(new System.Data.SqlClient.SqlCommand()));
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_issue_medicine.[ID], [DOSAGE], [" +
                "UNIT], [REMARK], [INSERT_DATE], [UPDATE_DATE], [FKY_PLACE], [FKY_MEDICINE] FROM " +
                "dbo.tbl_issue_medicine JOIN CHANGETABLE(CHANGES dbo.tbl_issue_medicine, @sync_las" +
                "t_received_anchor) CT ON CT.[ID] = dbo.tbl_issue_medicine.[ID] WHERE (CT.SYS_CH" +
                "ANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND" +
                " (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binar" +
                "y)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_issue_medicine\')) >" +
                " @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned" +
                " up tracking information for table \'\'%s\'\'. To recover from this error, the cl" +
                "ient must reinitialize its local database and try again\',16,3,N\'dbo.tbl_issue_m" +
                "edicine\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_initialized", System.Data.SqlDbType.Bit))));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt))));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(((System.Data.IDataParameter)(new System.Data.SqlClient.SqlParameter("@sync_client_id_binary", System.Data.SqlDbType.VarBinary))));
        }
        #endregion
        #region Adapter Properties Initialization
        /// <summary>
        /// Initializes the SyncAdapter properties.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            this.TableName = "tbl_issue_medicine";
        }
        #endregion
    }
}
