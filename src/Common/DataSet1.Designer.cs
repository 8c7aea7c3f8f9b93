namespace DBSync {
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.SqlServerCe;
    
    
    /// <summary>
    ///Represents the Sync Framework provider for DrCarDriveDataCache. Use this provider for synchronization on the client.
    ///</summary>
    public class DrCarDriveDataCacheClientSyncProvider : SqlCeClientSyncProvider {
        /// <summary>
        ///Initializes a new instance of the &lt;see cref=&quot;DrCarDriveDataCacheClientSyncProvider&quot; /&gt; class.
        ///</summary>
        public DrCarDriveDataCacheClientSyncProvider() {
            this.ConnectionString = global::DBSync.Properties.Settings.Default.ClientdrcardriveConnectionString;
        }
        
        /// <summary>
        ///Initializes a new instance of the &lt;see cref=&quot;DrCarDriveDataCacheClientSyncProvider&quot; /&gt; class.
        ///</summary>
        /// <param name="connectionString">The connection to the client SQL Server Compact database. The connection information may be different on the client.</param>
        public DrCarDriveDataCacheClientSyncProvider(string connectionString) {
            this.ConnectionString = connectionString;
        }
    }
    
    /// <summary>
    ///Synchronization agent for synchronizing data between DBSync.Properties.Settings.DrCarDriveDataCacheConnectionString and DBSync.Properties.Settings.ClientdrcardriveConnectionString.
    ///</summary>
    public class DrCarDriveDataCacheSyncAgent : SyncAgent {
        private tbl_carSyncTable _tbl_carSyncTable;
        private tbl_driveSyncTable _tbl_driveSyncTable;
        private tbl_drive_staffSyncTable _tbl_drive_staffSyncTable;
        private tbl_expense_descSyncTable _tbl_expense_descSyncTable;
        private tbl_expensesSyncTable _tbl_expensesSyncTable;
        private tbl_fuelSyncTable _tbl_fuelSyncTable;
        private tbl_issue_medicineSyncTable _tbl_issue_medicineSyncTable;
        private tbl_placesSyncTable _tbl_placesSyncTable;
        private tbl_staffSyncTable _tbl_staffSyncTable;
        private tbl_weatherSyncTable _tbl_weatherSyncTable;
        
        /// <summary>
        ///Initializes a new instance of the &lt;see cref=&quot;DrCarDriveDataCacheSyncAgent&quot; /&gt; class.
        ///</summary>
        public DrCarDriveDataCacheSyncAgent() {
            this.InitializeSyncProviders();
            this.InitializeSyncTables();
            this.OnInitialized();
        }
        
        /// <summary>
        ///Gets or sets the tbl_car synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_carSyncTable tbl_car {
            get {
                return this._tbl_carSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_carSyncTable);
                this._tbl_carSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_carSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_drive synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_driveSyncTable tbl_drive {
            get {
                return this._tbl_driveSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_driveSyncTable);
                this._tbl_driveSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_driveSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_drive_staff synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_drive_staffSyncTable tbl_drive_staff {
            get {
                return this._tbl_drive_staffSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_drive_staffSyncTable);
                this._tbl_drive_staffSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_drive_staffSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_expense_desc synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_expense_descSyncTable tbl_expense_desc {
            get {
                return this._tbl_expense_descSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_expense_descSyncTable);
                this._tbl_expense_descSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_expense_descSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_expenses synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_expensesSyncTable tbl_expenses {
            get {
                return this._tbl_expensesSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_expensesSyncTable);
                this._tbl_expensesSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_expensesSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_fuel synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_fuelSyncTable tbl_fuel {
            get {
                return this._tbl_fuelSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_fuelSyncTable);
                this._tbl_fuelSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_fuelSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_issue_medicine synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_issue_medicineSyncTable tbl_issue_medicine {
            get {
                return this._tbl_issue_medicineSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_issue_medicineSyncTable);
                this._tbl_issue_medicineSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_issue_medicineSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_places synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_placesSyncTable tbl_places {
            get {
                return this._tbl_placesSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_placesSyncTable);
                this._tbl_placesSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_placesSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_staff synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_staffSyncTable tbl_staff {
            get {
                return this._tbl_staffSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_staffSyncTable);
                this._tbl_staffSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_staffSyncTable);
            }
        }
        
        /// <summary>
        ///Gets or sets the tbl_weather synchronization table.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public tbl_weatherSyncTable tbl_weather {
            get {
                return this._tbl_weatherSyncTable;
            }
            set {
                this.Configuration.SyncTables.Remove(this._tbl_weatherSyncTable);
                this._tbl_weatherSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_weatherSyncTable);
            }
        }
        
        /// <summary>
        ///Initializes the providers.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeSyncProviders() {
            this.RemoteProvider = new DrCarDriveDataCacheServerSyncProvider();
            this.LocalProvider = new DrCarDriveDataCacheClientSyncProvider();
        }
        
        /// <summary>
        ///Initializes the synchronization tables.
        ///</summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeSyncTables() {
            this._tbl_carSyncTable = new tbl_carSyncTable();
            this._tbl_carSyncTable.SyncGroup = new SyncGroup("tbl_carSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_carSyncTable);
            this._tbl_driveSyncTable = new tbl_driveSyncTable();
            this._tbl_driveSyncTable.SyncGroup = new SyncGroup("tbl_driveSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_driveSyncTable);
            this._tbl_drive_staffSyncTable = new tbl_drive_staffSyncTable();
            this._tbl_drive_staffSyncTable.SyncGroup = new SyncGroup("tbl_drive_staffSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_drive_staffSyncTable);
            this._tbl_expense_descSyncTable = new tbl_expense_descSyncTable();
            this._tbl_expense_descSyncTable.SyncGroup = new SyncGroup("tbl_expense_descSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_expense_descSyncTable);
            this._tbl_expensesSyncTable = new tbl_expensesSyncTable();
            this._tbl_expensesSyncTable.SyncGroup = new SyncGroup("tbl_expensesSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_expensesSyncTable);
            this._tbl_fuelSyncTable = new tbl_fuelSyncTable();
            this._tbl_fuelSyncTable.SyncGroup = new SyncGroup("tbl_fuelSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_fuelSyncTable);
            this._tbl_issue_medicineSyncTable = new tbl_issue_medicineSyncTable();
            this._tbl_issue_medicineSyncTable.SyncGroup = new SyncGroup("tbl_issue_medicineSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_issue_medicineSyncTable);
            this._tbl_placesSyncTable = new tbl_placesSyncTable();
            this._tbl_placesSyncTable.SyncGroup = new SyncGroup("tbl_placesSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_placesSyncTable);
            this._tbl_staffSyncTable = new tbl_staffSyncTable();
            this._tbl_staffSyncTable.SyncGroup = new SyncGroup("tbl_staffSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_staffSyncTable);
            this._tbl_weatherSyncTable = new tbl_weatherSyncTable();
            this._tbl_weatherSyncTable.SyncGroup = new SyncGroup("tbl_weatherSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_weatherSyncTable);
        }
        
        private void OnInitialized() {
            this._tbl_carSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_drive_staffSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_driveSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_expense_descSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_expensesSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_fuelSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_issue_medicineSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_placesSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_staffSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
            this._tbl_weatherSyncTable.SyncDirection = Microsoft.Synchronization.Data.SyncDirection.Bidirectional;
        }
        
        public class tbl_carSyncTable : SyncTable {
            
            public tbl_carSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_car";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_driveSyncTable : SyncTable {
            
            public tbl_driveSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_drive";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_drive_staffSyncTable : SyncTable {
            
            public tbl_drive_staffSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_drive_staff";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_expense_descSyncTable : SyncTable {
            
            public tbl_expense_descSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_expense_desc";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_expensesSyncTable : SyncTable {
            
            public tbl_expensesSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_expenses";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_fuelSyncTable : SyncTable {
            
            public tbl_fuelSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_fuel";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_issue_medicineSyncTable : SyncTable {
            
            public tbl_issue_medicineSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_issue_medicine";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_placesSyncTable : SyncTable {
            
            public tbl_placesSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_places";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_staffSyncTable : SyncTable {
            
            public tbl_staffSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_staff";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        public class tbl_weatherSyncTable : SyncTable {
            
            public tbl_weatherSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_weather";
                this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
    }
}
#pragma warning restore 1591
