/*
 * Connects one SQL Server table, dbo.tbl_health_center, keyed by IDHEALTHCENTER, to a Sync
 * Framework server provider by giving it parameterized T-SQL for every sync operation. The seven
 * commands are built once in the constructor and then only run by the sync runtime, which fills
 * the shared @sync_ parameters. Writes tag each change with the client id, and reads skip changes
 * carrying that id. So a client is not sent back its own edits. Every command but the two conflict
 * queries raises an error once change tracking history older than the client's last anchor has
 * been cleaned up.
 */
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;

namespace DBSync {
	/// <summary>
	/// Holds no state of its own beyond the inherited command properties and TableName, which the
	/// constructor sets.
	/// </summary>
	public class tbl_health_centerSyncAdapter : Microsoft.Synchronization.Data.Server.SyncAdapter {
		
		public tbl_health_centerSyncAdapter() {
			this.InitializeCommands();
			this.InitializeAdapterProperties();
		}
		
		/// <summary>
		/// Marks the method so the debugger steps over it; it only assigns command objects and does
		/// no work at run time.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		private void InitializeCommands() {
			this.InsertCommand = new SqlCommand();
			// CHANGE_TRACKING_CONTEXT stores the client id as SYS_CHANGE_CONTEXT on the new row's
			// change, so the select commands below can leave it out of that client's download. The
			// insert has no version check, unlike update and delete. SET @sync_row_count must come
			// straight after the INSERT, because @@rowcount is reset by the next statement, and
			// the IF check would change it.
			this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.tbl_health_center ([IDHEALTHCENTER]" +
				", [NAME], [CODE]) VALUES (@IDHEALTHCENTER, @NAME, @CODE) SET @sync_row_count =" +
				" @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_health_cen" +
				"ter\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has " +
				"cleaned up tracking information for table \'\'%s\'\'. To recover from this error" +
				", the client must reinitialize its local database and try again\',16,3,N\'dbo.tbl_" +
				"health_center\') ";
			this.InsertCommand.CommandType = CommandType.Text;
			this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
			this.InsertCommand.Parameters.Add(new SqlParameter("@IDHEALTHCENTER", SqlDbType.VarChar));
			this.InsertCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
			this.InsertCommand.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
			// The output parameter returns @@rowcount; a value of 0 means the row was not written.
			SqlParameter p4 = new SqlParameter("@sync_row_count", SqlDbType.Int);
			p4.Direction = ParameterDirection.Output;
			this.InsertCommand.Parameters.Add(p4);
			// The tracking check in the SQL compares this anchor with the table's minimum valid
			// version. For example, a minimum of 120 against an anchor of 100 raises severity 16,
			// which aborts the command.
			this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.DeleteCommand = new SqlCommand();
			// Deletes the row only if one of four things holds: the write is forced; the row has
			// no tracked version; its last change is at or below the client's anchor, so the
			// client had already seen it; or this same client made the last change. Otherwise no
			// row matches and @sync_row_count stays 0. For example, with anchor 100 and a server
			// change at version 130 by another client, the delete is skipped.
			this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.tbl_health_cente" +
				"r FROM dbo.tbl_health_center JOIN CHANGETABLE(VERSION dbo.tbl_health_center, ([I" +
				"DHEALTHCENTER]), (@IDHEALTHCENTER)) CT  ON CT.[IDHEALTHCENTER] = dbo.tbl_health_c" +
				"enter.[IDHEALTHCENTER] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS " +
				"NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CO" +
				"NTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync" +
				"_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tb" +
				"l_health_center\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change T" +
				"racking has cleaned up tracking information for table \'\'%s\'\'. To recover from" +
				" this error, the client must reinitialize its local database and try again\',16,3" +
				",N\'dbo.tbl_health_center\') ";
			this.DeleteCommand.CommandType = CommandType.Text;
			this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
			this.DeleteCommand.Parameters.Add(new SqlParameter("@IDHEALTHCENTER", SqlDbType.VarChar));
			// @sync_force_write = 1 bypasses the version test in the WHERE clause, so the server
			// row is overwritten or removed anyway.
			this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
			this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			SqlParameter p9 = new SqlParameter("@sync_row_count", SqlDbType.Int);
			p9.Direction = ParameterDirection.Output;
			this.DeleteCommand.Parameters.Add(p9);
			this.UpdateCommand = new SqlCommand();
			// Uses the same four-way guard as the delete command. NAME and CODE are overwritten,
			// and the key column is never changed.
			this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.tbl_health_cente" +
				"r SET [NAME] = @NAME, [CODE] = @CODE FROM dbo.tbl_health_center  JOIN CHANGETABL" +
				"E(VERSION dbo.tbl_health_center, ([IDHEALTHCENTER]), (@IDHEALTHCENTER)) CT  ON CT" +
				".[IDHEALTHCENTER] = dbo.tbl_health_center.[IDHEALTHCENTER] WHERE (@sync_force_wr" +
				"ite = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_" +
				"received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT =" +
				" @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_M" +
				"IN_VALID_VERSION(object_id(N\'dbo.tbl_health_center\')) > @sync_last_received_ancho" +
				"r RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information fo" +
				"r table \'\'%s\'\'. To recover from this error, the client must reinitialize its lo" +
				"cal database and try again\',16,3,N\'dbo.tbl_health_center\') ";
			this.UpdateCommand.CommandType = CommandType.Text;
			// SqlClient binds text-command parameters by name, so this collection may list them in
			// an order different from the insert and delete commands.
			this.UpdateCommand.Parameters.Add(new SqlParameter("@NAME", SqlDbType.VarChar));
			this.UpdateCommand.Parameters.Add(new SqlParameter("@CODE", SqlDbType.VarChar));
			this.UpdateCommand.Parameters.Add(new SqlParameter("@IDHEALTHCENTER", SqlDbType.VarChar));
			this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
			this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
			SqlParameter p14 = new SqlParameter("@sync_row_count", SqlDbType.Int);
			p14.Direction = ParameterDirection.Output;
			this.UpdateCommand.Parameters.Add(p14);
			this.SelectConflictDeletedRowsCommand = new SqlCommand();
			// Finds a delete tombstone for one key recorded after the client's anchor. The row is
			// gone from the base table, so only tracking columns come back. This explains an
			// update or delete that matched nothing.
			this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[IDHEALTHCENTER], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHA" +
				"NGETABLE(CHANGES dbo.tbl_health_center, @sync_last_received_anchor) CT WHERE (CT." +
				"[IDHEALTHCENTER] = @IDHEALTHCENTER AND CT.SYS_CHANGE_OPERATION = \'D\')";
			this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
			this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@IDHEALTHCENTER", SqlDbType.VarChar));
			this.SelectConflictUpdatedRowsCommand = new SqlCommand();
			// Returns the current server row with its latest tracking version and context for one
			// key, whatever the anchor. No RAISERROR check is made here.
			this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.tbl_health_center.[IDHEALTHCENTER], [NAME], [CODE], CT.SYS_CHANGE_CONT" +
				"EXT, CT.SYS_CHANGE_VERSION FROM dbo.tbl_health_center JOIN CHANGETABLE(VERSION db" +
				"o.tbl_health_center, ([IDHEALTHCENTER]), (@IDHEALTHCENTER)) CT  ON CT.[IDHEALTHCE" +
				"NTER] = dbo.tbl_health_center.[IDHEALTHCENTER]";
			this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
			this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@IDHEALTHCENTER", SqlDbType.VarChar));
			this.SelectIncrementalInsertsCommand = new SqlCommand();
			// If @sync_initialized is 0, the client has no data yet. Every table row is sent,
			// except rows whose latest change after the anchor came from this client. Otherwise
			// only inserts created after @sync_last_received_anchor and no later than
			// @sync_new_received_anchor are sent. For example, with anchors 100 and 150, a row
			// created at 140 is sent. A row created at 160 waits for the next session, whose last
			// anchor is 150.
			this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.tbl_health_center.[IDHEALTHCENTER], [NAME]," +
				" [CODE] FROM dbo.tbl_health_center LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.tbl_he" +
				"alth_center, @sync_last_received_anchor) CT ON CT.[IDHEALTHCENTER] = dbo.tbl_heal" +
				"th_center.[IDHEALTHCENTER] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_" +
				"CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.tbl_health_center.[IDHE" +
				"ALTHCENTER], [NAME], [CODE] FROM dbo.tbl_health_center JOIN CHANGETABLE(CHANGES db" +
				"o.tbl_health_center, @sync_last_received_anchor) CT ON CT.[IDHEALTHCENTER] = dbo." +
				"tbl_health_center.[IDHEALTHCENTER] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SY" +
				"S_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEX" +
				"T IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKIN" +
				"G_MIN_VALID_VERSION(object_id(N\'dbo.tbl_health_center\')) > @sync_last_received_ancho" +
				"r RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information fo" +
				"r table \'\'%s\'\'. To recover from this error, the client must reinitialize its lo" +
				"cal database and try again\',16,3,N\'dbo.tbl_health_center\')  END ";
			this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
			this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
			this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
			// The upper bound keeps changes made during enumeration out of this batch, so the same
			// range is not read twice.
			this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalDeletesCommand = new SqlCommand();
			// Runs only for an initialized client, because a first download already reflects every
			// delete. It returns just the key, since a deleted row has no other columns left to
			// join.
			this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[IDHEALTHCENTER] FROM CHANGETABLE(CHAN" +
				"GES dbo.tbl_health_center, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OP" +
				"ERATION = \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SY" +
				"S_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF" +
				" CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.tbl_health_center\')) > @sync_l" +
				"ast_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up track" +
				"ing information for table \'\'%s\'\'. To recover from this error, the client must " +
				"reinitialize its local database and try again\',16,3,N\'dbo.tbl_health_center\')  " +
				"END ";
			this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
			this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
			this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
			this.SelectIncrementalUpdatesCommand = new SqlCommand();
			// Change tracking reports the net operation since the anchor. So a row both inserted
			// and updated after the anchor appears as 'I' in the inserts query, not here. Only
			// rows that existed at the anchor come back as 'U', bounded by the same two anchors
			// and client filter.
			this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.tbl_health_center.[IDHEALTHCENTER], [" +
				"NAME], [CODE] FROM dbo.tbl_health_center JOIN CHANGETABLE(CHANGES dbo.tbl_health_" +
				"center, @sync_last_received_anchor) CT ON CT.[IDHEALTHCENTER] = dbo.tbl_health_ce" +
				"nter.[IDHEALTHCENTER] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERS" +
				"ION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHA" +
				"NGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(obj" +
				"ect_id(N\'dbo.tbl_health_center\')) > @sync_last_received_anchor RAISERROR (N\'SQL S" +
				"erver Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To " +
				"recover from this error, the client must reinitialize its local database and try" +
				" again\',16,3,N\'dbo.tbl_health_center\')  END ";
			this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
			this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
			this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
			this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
		}
		
		[System.Diagnostics.DebuggerNonUserCode()]
		private void InitializeAdapterProperties() {
			// Names the table this adapter serves; it matches dbo.tbl_health_center, which every
			// command above targets.
			this.TableName = "tbl_health_center";
		}
	}
}
