namespace DBSync.Common {
    /// <summary>
    /// Shared settings. The prefix and column names become object names inside the synced
    /// databases, so renaming one changes which objects are created or looked up.
    /// </summary>
    public static class Config {
        public static readonly string BaseDir = "Config/";
        public static readonly string AutoStart_FileName = "AutoStart.txt";
        public static readonly string GlobalParameters_FileName = "GlobalParameters.txt";
        //Database name prefix
        public static readonly string DBPrefix = "_PanguSync";
        //Temporary column name for source table update time
        public static readonly string SourceTimeColumn = "C_PanguSyncSourceTimestamp";
        //Temporary column name for target table update time
        public static readonly string TargetTimeColumn = "C_PanguSyncTargetTimestamp";
        //Temporary column name for delete data Delete time 
        public static readonly string DeleteTimeColumn = "C_PanguSyncDeleteTimestamp";
        //Source table update time index name
        public static readonly string SourceIndex = "I_PanguSyncSourceTimestamp";
        //Target table update time index name
        public static readonly string TargetIndex = "I_PanguSyncTargetTimestamp";
        //Delete table syncinsert index name
        public static readonly string DeleteIndex = "I_PanguSyncDelete";
        //Default time
        public static readonly string DefaultTime = "2000-01-01 00:00:00.000000";
        //The trigger name prefix for updating the update time before the source table is updated
        public static readonly string UpdateTimeTriggerPrefix = "Tri_PanguSyncUpdateTimeFrom_";
        //Delete trigger name prefix
        public static readonly string Old_DeleteTriggerPrefix = "Tri_PGD_";
        /// <summary>
        /// The Old_ values are separate strings from DeleteTriggerPrefix and UpdateIdTriggerPrefix
        /// below. Editing one set leaves the other unchanged.
        /// </summary>
        public static readonly string Old_UpdateIdTriggerPrefix = "Tri_ID_PGD_";
        public static readonly string DeleteTriggerPrefix = "T_PGD_";
        public static readonly string UpdateIdTriggerPrefix = "D_PGD_";
        //New table name prefix for storing deleted data
        public static readonly string DeleteRecordPrefix = "_PGD_";

        /// <summary>
        /// These are plain fields, not readonly, so other code can overwrite the defaults at run
        /// time.
        /// </summary>
        public static int PageSize = 2000;
        public static int SleepTime = 0;
        public static int ColumnCheckSteps = 2000;
        public static int InitTimeout = 600;
        public static int QueryTimeout = 200;
        /// <summary>
        /// This must stay greater than the incremental count, as the
        /// Increment_must_less_than_TimeOptimizationCount message states.
        /// </summary>
        public static int TimeOptimizationCount = 50_000;
        public static LanguageEnum Language = LanguageEnum.Chinese;
        public static bool EnableTran = false; //Enable Transaction

        /// <summary>
        /// Task limits for each license level, rising from 2 for trial to 2000 for enterprise.
        /// </summary>
        public static int TrialTaskNum = 2;//lax estimation
        public static int StarterNum = 50;
        public static int PlayTaskNum = 100;
        public static int ProTaskNum = 500;
        public static int EntTaskNum = 2000;
    }
}
