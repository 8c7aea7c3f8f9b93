/*
 * Configures a Microsoft Sync Framework agent that synchronizes twelve tables between a
 * server-side provider and a client-side provider. Construction runs in a fixed order. First the
 * two providers are created. Then each table wrapper is built, put in its own sync group and
 * registered in Configuration.SyncTables. Last, every registered table is switched to
 * bidirectional sync. Each nested SyncTable subclass only fixes a table name and a creation
 * option, and the public properties expose the same wrapper instances while keeping the
 * configuration's table collection in step when one is replaced.
 */
namespace DBSync {
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    using System.Data.SqlClient;
    
    
    /// <summary>
    /// Callers get a ready agent from the parameterless constructor and start a sync through the
    /// inherited SyncAgent members. The private fields reference the same objects held in
    /// Configuration.SyncTables, so changing options on a table read from a property changes what
    /// the agent syncs.
    /// </summary>
    public class PHRDataCacheSyncAgent : SyncAgent {
        
        /// <summary>
        /// Each of the twelve table fields is assigned in InitializeSyncTables and afterwards only
        /// through its matching property setter, so a field and its entry in the configuration
        /// collection always refer to the same instance.
        /// </summary>
        private tbl_diagnosisSyncTable _tbl_diagnosisSyncTable;
        
        private tbl_doctorSyncTable _tbl_doctorSyncTable;
        
        private tbl_health_centerSyncTable _tbl_health_centerSyncTable;
        
        private tbl_fileSyncTable _tbl_fileSyncTable;
        
        private tbl_medical_examSyncTable _tbl_medical_examSyncTable;
        
        private tbl_medicineSyncTable _tbl_medicineSyncTable;
        
        private tbl_past_medicalSyncTable _tbl_past_medicalSyncTable;
        
        private tbl_patientSyncTable _tbl_patientSyncTable;
        
        private tbl_pharmacySyncTable _tbl_pharmacySyncTable;
        
        private tbl_prescriptionSyncTable _tbl_prescriptionSyncTable;
        
        private tbl_ultrasonographySyncTable _tbl_ultrasonographySyncTable;
        
        private tbl_villageSyncTable _tbl_villageSyncTable;
        
        /// <summary>
        /// The three calls must stay in this order. OnInitialized dereferences every table field,
        /// and those fields are null until InitializeSyncTables has run, so swapping the last two
        /// calls would throw a NullReferenceException.
        /// </summary>
        public PHRDataCacheSyncAgent() {
            // Providers are attached first; the table setup below does not read them, but the base
            // agent needs both before a sync can start.
            this.InitializeSyncProviders();
            this.InitializeSyncTables();
            this.OnInitialized();
        }
        
        /// <summary>
        /// The debugger attribute on these members makes the debugger step over them rather than
        /// into them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_diagnosisSyncTable tbl_diagnosis {
            get {
                return this._tbl_diagnosisSyncTable;
            }
            // Replacing a table removes the old instance from Configuration.SyncTables before
            // adding the new one, so the collection never holds both. For example, assigning a new
            // diagnosis table after construction still leaves twelve entries, with the new one now
            // last. The incoming object keeps whatever SyncGroup and SyncDirection the caller set
            // on it, because neither is applied here.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_diagnosisSyncTable);
                this._tbl_diagnosisSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_diagnosisSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_doctorSyncTable tbl_doctor {
            get {
                return this._tbl_doctorSyncTable;
            }
            // Same remove-then-add swap as tbl_diagnosis; a replacement doctor table gets no sync
            // group or bidirectional setting from this setter.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_doctorSyncTable);
                this._tbl_doctorSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_doctorSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_health_centerSyncTable tbl_health_center {
            get {
                return this._tbl_health_centerSyncTable;
            }
            // Same swap pattern; the caller must configure the incoming object's group and
            // direction.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_health_centerSyncTable);
                this._tbl_health_centerSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_health_centerSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_fileSyncTable tbl_file {
            get {
                return this._tbl_fileSyncTable;
            }
            // Same swap pattern; the new file table is appended at the end of the collection.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_fileSyncTable);
                this._tbl_fileSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_fileSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_medical_examSyncTable tbl_medical_exam {
            get {
                return this._tbl_medical_examSyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_medical_examSyncTable);
                this._tbl_medical_examSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_medical_examSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_medicineSyncTable tbl_medicine {
            get {
                return this._tbl_medicineSyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_medicineSyncTable);
                this._tbl_medicineSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_medicineSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_past_medicalSyncTable tbl_past_medical {
            get {
                return this._tbl_past_medicalSyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_past_medicalSyncTable);
                this._tbl_past_medicalSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_past_medicalSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_patientSyncTable tbl_patient {
            get {
                return this._tbl_patientSyncTable;
            }
            // Same swap pattern; the replacement patient table does not inherit the original's
            // bidirectional direction.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_patientSyncTable);
                this._tbl_patientSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_patientSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_pharmacySyncTable tbl_pharmacy {
            get {
                return this._tbl_pharmacySyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_pharmacySyncTable);
                this._tbl_pharmacySyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_pharmacySyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_prescriptionSyncTable tbl_prescription {
            get {
                return this._tbl_prescriptionSyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_prescriptionSyncTable);
                this._tbl_prescriptionSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_prescriptionSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_ultrasonographySyncTable tbl_ultrasonography {
            get {
                return this._tbl_ultrasonographySyncTable;
            }
            // Same swap pattern as the properties above.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_ultrasonographySyncTable);
                this._tbl_ultrasonographySyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_ultrasonographySyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public tbl_villageSyncTable tbl_village {
            get {
                return this._tbl_villageSyncTable;
            }
            // Same swap pattern; like every setter here, it changes only the field and the
            // collection, not the providers.
            set {
                this.Configuration.SyncTables.Remove(this._tbl_villageSyncTable);
                this._tbl_villageSyncTable = value;
                this.Configuration.SyncTables.Add(this._tbl_villageSyncTable);
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeSyncProviders() {
            // The server-side provider becomes RemoteProvider and the client-side one becomes
            // LocalProvider. In the Sync Framework, uploads carry changes from LocalProvider to
            // RemoteProvider, and downloads carry them the other way.
            this.RemoteProvider = new PHRDataCacheServerSyncProvider();
            this.LocalProvider = new PHRDataCacheClientSyncProvider();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeSyncTables() {
            this._tbl_diagnosisSyncTable = new tbl_diagnosisSyncTable();
            this._tbl_diagnosisSyncTable.SyncGroup = new SyncGroup("tbl_diagnosisSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_diagnosisSyncTable);
            this._tbl_doctorSyncTable = new tbl_doctorSyncTable();
            this._tbl_doctorSyncTable.SyncGroup = new SyncGroup("tbl_doctorSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_doctorSyncTable);
            this._tbl_health_centerSyncTable = new tbl_health_centerSyncTable();
            this._tbl_health_centerSyncTable.SyncGroup = new SyncGroup("tbl_health_centerSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_health_centerSyncTable);
            this._tbl_fileSyncTable = new tbl_fileSyncTable();
            this._tbl_fileSyncTable.SyncGroup = new SyncGroup("tbl_fileSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_fileSyncTable);
            this._tbl_medical_examSyncTable = new tbl_medical_examSyncTable();
            this._tbl_medical_examSyncTable.SyncGroup = new SyncGroup("tbl_medical_examSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_medical_examSyncTable);
            this._tbl_medicineSyncTable = new tbl_medicineSyncTable();
            this._tbl_medicineSyncTable.SyncGroup = new SyncGroup("tbl_medicineSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_medicineSyncTable);
            this._tbl_past_medicalSyncTable = new tbl_past_medicalSyncTable();
            this._tbl_past_medicalSyncTable.SyncGroup = new SyncGroup("tbl_past_medicalSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_past_medicalSyncTable);
            this._tbl_patientSyncTable = new tbl_patientSyncTable();
            this._tbl_patientSyncTable.SyncGroup = new SyncGroup("tbl_patientSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_patientSyncTable);
            this._tbl_pharmacySyncTable = new tbl_pharmacySyncTable();
            this._tbl_pharmacySyncTable.SyncGroup = new SyncGroup("tbl_pharmacySyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_pharmacySyncTable);
            this._tbl_prescriptionSyncTable = new tbl_prescriptionSyncTable();
            this._tbl_prescriptionSyncTable.SyncGroup = new SyncGroup("tbl_prescriptionSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_prescriptionSyncTable);
            this._tbl_ultrasonographySyncTable = new tbl_ultrasonographySyncTable();
            this._tbl_ultrasonographySyncTable.SyncGroup = new SyncGroup("tbl_ultrasonographySyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_ultrasonographySyncTable);
            this._tbl_villageSyncTable = new tbl_villageSyncTable();
            this._tbl_villageSyncTable.SyncGroup = new SyncGroup("tbl_villageSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._tbl_villageSyncTable);
        }
        
        /// <summary>
        /// Runs last in the constructor and sets the direction on all twelve tables, so in one sync
        /// each table both uploads client changes and downloads server changes. To make one table
        /// download-only or upload-only, change that table's SyncDirection through its property
        /// after construction.
        /// </summary>
        private void OnInitialized() {
            this._tbl_diagnosisSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_doctorSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_health_centerSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_fileSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_medical_examSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_medicineSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_past_medicalSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_patientSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_pharmacySyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_prescriptionSyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_ultrasonographySyncTable.SyncDirection = SyncDirection.Bidirectional;
            this._tbl_villageSyncTable.SyncDirection = SyncDirection.Bidirectional;
        }
        
        /// <summary>
        /// Wraps the tbl_diagnosis table. It sets only the name and the creation option, so its
        /// group and direction come from the agent.
        /// </summary>
        public class tbl_diagnosisSyncTable : SyncTable {
            
            public tbl_diagnosisSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                // The Sync Framework pairs this client table with the server-side adapter of the
                // same table name, so this string must match the name the server provider uses.
                this.TableName = "tbl_diagnosis";
                // With this option, if the client database already has the table, its existing
                // rows are uploaded on the first sync; otherwise the table is created from the
                // server's schema.
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_doctor.
        /// </summary>
        public class tbl_doctorSyncTable : SyncTable {
            
            public tbl_doctorSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_doctor";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_health_center.
        /// </summary>
        public class tbl_health_centerSyncTable : SyncTable {
            
            public tbl_health_centerSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_health_center";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_file.
        /// </summary>
        public class tbl_fileSyncTable : SyncTable {
            
            public tbl_fileSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_file";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_medical_exam.
        /// </summary>
        public class tbl_medical_examSyncTable : SyncTable {
            
            public tbl_medical_examSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_medical_exam";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_medicine.
        /// </summary>
        public class tbl_medicineSyncTable : SyncTable {
            
            public tbl_medicineSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_medicine";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_past_medical.
        /// </summary>
        public class tbl_past_medicalSyncTable : SyncTable {
            
            public tbl_past_medicalSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_past_medical";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_patient.
        /// </summary>
        public class tbl_patientSyncTable : SyncTable {
            
            public tbl_patientSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_patient";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_pharmacy.
        /// </summary>
        public class tbl_pharmacySyncTable : SyncTable {
            
            public tbl_pharmacySyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_pharmacy";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_prescription.
        /// </summary>
        public class tbl_prescriptionSyncTable : SyncTable {
            
            public tbl_prescriptionSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_prescription";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_ultrasonography.
        /// </summary>
        public class tbl_ultrasonographySyncTable : SyncTable {
            
            public tbl_ultrasonographySyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                this.TableName = "tbl_ultrasonography";
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        
        /// <summary>
        /// Same pattern as tbl_diagnosisSyncTable, bound to tbl_village.
        /// </summary>
        public class tbl_villageSyncTable : SyncTable {
            
            public tbl_villageSyncTable() {
                this.InitializeTableOptions();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitializeTableOptions() {
                // Renaming a table here also requires the same name on the server side, or the
                // Sync Framework finds no adapter for it.
                this.TableName = "tbl_village";
                // As with the other wrappers, rows already in an existing client table are sent up
                // on the first sync rather than discarded.
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
    }
}
