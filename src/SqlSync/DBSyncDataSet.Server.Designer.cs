namespace DBSync {
    using System;
    public class tbl_doctorSyncAdapter : global::Microsoft.Synchronization.Data.Server.SyncAdapter {
        
        public tbl_doctorSyncAdapter() : 
                base() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            // InsertCommand
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tb" +
                "l_doctor ([IDDOCTOR], [IDIMAGE], [NAME], [DEGREE], [ADDRESS], [BIRTHDATE], [SEX]" +
                ", [PHONE], [EMAIL], [USERNAME], [PASSWORD], [HOSPITAL], [DEPARTMENT], [REGISTERD" +
                "DATE], [ISDELETED]) VALUES (@IDDOCTOR, @IDIMAGE, @NAME, @DEGREE, @ADDRESS, @BIRT" +
                "HDATE, @SEX, @PHONE, @EMAIL, @USERNAME, @PASSWORD, @HOSPITAL, @DEPARTMENT, @REGI" +
                "STERDDATE, @ISDELETED) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_" +
                "VALID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @sync_last_received_anchor RAISER" +
                "ROR (N\'SQL Server Change Tracking has cleaned up tracking information for table " +
                "\'\'%s\'\'. To recover from this error, the client must reinitialize its local dat" +
                "abase and try again\',16,3,N\'dbo.tbl_doctor\') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDIMAGE", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NAME", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DEGREE", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ADDRESS", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@BIRTHDATE", global::System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SEX", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PHONE", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@EMAIL", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@USERNAME", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PASSWORD", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@HOSPITAL", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DEPARTMENT", global::System.Data.SqlDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REGISTERDDATE", global::System.Data.SqlDbType.DateTime));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ISDELETED", global::System.Data.SqlDbType.SmallInt));
            global::System.Data.SqlClient.SqlParameter param = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            param.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(param);
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            // DeleteCommand
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_docto" +
                "r FROM dbo.tbl_doctor JOIN CHANGETABLE(VERSION dbo.tbl_doctor, ([IDDOCTOR]), (@ID" +
                "DOCTOR)) CT  ON CT.[IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR] WHERE (@sync_force_writ" +
                "e = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_rec" +
                "eived_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sy" +
                "nc_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VAL" +
                "ID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @sync_last_received_anchor RAISERROR (" +
                "N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s" +
                "\'\'. To recover from this error, the client must reinitialize its local database an" +
                "d try again\',16,3,N\'dbo.tbl_doctor\') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter param1 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            param1.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(param1);
            // UpdateCommand
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_doc" +
                "tor SET [IDIMAGE] = @IDIMAGE, [NAME] = @NAME, [DEGREE] = @DEGREE, [ADDRESS] = @A" +
                "DDRESS, [BIRTHDATE] = @BIRTHDATE, [SEX] = @SEX, [PHONE] = @PHONE, [EMAIL] = @EMAI" +
                "L, [USERNAME] = @USERNAME, [PASSWORD] = @PASSWORD, [HOSPITAL] = @HOSPITAL, [DEPA" +
                "RTMENT] = @DEPARTMENT, [REGISTERDDATE] = @REGISTERDDATE, [ISDELETED] = @ISDELETED" +
                " FROM dbo.tbl_doctor  JOIN CHANGETABLE(VERSION dbo.tbl_doctor, ([IDDOCTOR]), (@ID" +
                "DOCTOR)) CT  ON CT.[IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR] WHERE (@sync_force_writ" +
                "e = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_rec" +
                "eived_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sy" +
                "nc_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VAL" +
                "ID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @sync_last_received_anchor RAISERROR (" +
                "N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s" +
                "\'\'. To recover from this error, the client must reinitialize its local database an" +
                "d try again\',16,3,N\'dbo.tbl_doctor\') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDIMAGE", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@NAME", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DEGREE", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ADDRESS", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@BIRTHDATE", global::System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@SEX", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PHONE", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@EMAIL", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@USERNAME", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@PASSWORD", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@HOSPITAL", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DEPARTMENT", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@REGISTERDDATE", global::System.Data.SqlDbType.DateTime));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@ISDELETED", global::System.Data.SqlDbType.SmallInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDOCTOR", global::System.Data.SqlDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter param2 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            param2.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(param2);
            // SelectConflictDeletedRowsCommand
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[IDDOCTOR], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETAB" +
                "LE(CHANGES dbo.tbl_doctor, @sync_last_received_anchor) CT WHERE (CT.[IDDOCTOR] = " +
                "@IDDOCTOR AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDOCTOR", global::System.Data.SqlDbType.VarChar));
            // SelectConflictUpdatedRowsCommand
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = @"SELECT dbo.tbl_doctor.[IDDOCTOR], [IDIMAGE], [NAME], [DEGREE], [ADDRESS], [BIRTHDATE], [SEX], [PHONE], [EMAIL], [USERNAME], [PASSWORD], [HOSPITAL], [DEPARTMENT], [REGISTERDDATE], [ISDELETED], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_doctor JOIN CHANGETABLE(VERSION dbo.tbl_doctor, ([IDDOCTOR]), (@IDDOCTOR)) CT  ON CT.[IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@IDDOCTOR", global::System.Data.SqlDbType.VarChar));
            // SelectIncrementalInsertsCommand
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_doctor.[IDDOCTOR], [IDIMAGE], [NAME], " +
                "[DEGREE], [ADDRESS], [BIRTHDATE], [SEX], [PHONE], [EMAIL], [USERNAME], [PASSWORD]" +
                ", [HOSPITAL], [DEPARTMENT], [REGISTERDDATE], [ISDELETED] FROM dbo.tbl_doctor LEFT" +
                " OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_doctor, @sync_last_received_anchor) CT ON" +
                " CT.[IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR" +
                " CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_doct" +
                "or.[IDDOCTOR], [IDIMAGE], [NAME], [DEGREE], [ADDRESS], [BIRTHDATE], [SEX], [PHONE" +
                "], [EMAIL], [USERNAME], [PASSWORD], [HOSPITAL], [DEPARTMENT], [REGISTERDDATE], [I" +
                "SDELETED] FROM dbo.tbl_doctor JOIN CHANGETABLE(CHANGES dbo.tbl_doctor, @sync_last" +
                "_received_anchor) CT ON CT.[IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR] WHERE (CT.SYS_CH" +
                "ANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anc" +
                "hor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id" +
                "_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @" +
                "sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up " +
                "tracking information for table \'\'%s\'\'. To recover from this error, the client mu" +
                "st reinitialize its local database and try again\',16,3,N\'dbo.tbl_doctor\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            // SelectIncrementalDeletesCommand
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[IDDOCTOR] FROM CHANGETABLE(CHANGES d" +
                "bo.tbl_doctor, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D" +
                "\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTE" +
                "XT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKI" +
                "NG_MIN_VALID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @sync_last_received_anchor " +
                "RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for t" +
                "able \'\'%s\'\'. To recover from this error, the client must reinitialize its local " +
                "database and try again\',16,3,N\'dbo.tbl_doctor\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            // SelectIncrementalUpdatesCommand
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_doctor.[IDDOCTOR], [IDIMAGE], [N" +
                "AME], [DEGREE], [ADDRESS], [BIRTHDATE], [SEX], [PHONE], [EMAIL], [USERNAME], [PAS" +
                "SWORD], [HOSPITAL], [DEPARTMENT], [REGISTERDDATE], [ISDELETED] FROM dbo.tbl_docto" +
                "r JOIN CHANGETABLE(CHANGES dbo.tbl_doctor, @sync_last_received_anchor) CT ON CT.[" +
                "IDDOCTOR] = dbo.tbl_doctor.[IDDOCTOR] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT" +
                ".SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NUL" +
                "L OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VAL" +
                "ID_VERSION(object_id(N\'dbo.tbl_doctor\')) > @sync_last_received_anchor RAISERROR (" +
                "N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s" +
                "\'\'. To recover from this error, the client must reinitialize its local database an" +
                "d try again\',16,3,N\'dbo.tbl_doctor\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            this.TableName = "tbl_doctor";
        }
    }
}
