/*
 * Supplies the English wording for the user-facing messages that ILanguage declares, through one
 * lazily created shared instance. Most members return fixed text; a few methods format a caller's
 * number or error message into a sentence. LanguageService uses this instance as its default
 * language.
 */
using DBSync.Common;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DBSync.Language {
    public class English : ILanguage {

        /// <summary>
        /// Lazy delays construction until Instance is first read and, in its default thread-safe
        /// mode, builds only one object even when several threads ask at once.
        /// </summary>
        static Lazy<English> _Instance = new Lazy<English>(() => new English());
        /// <summary>
        /// With the constructor private, Instance is the only way to get an English object.
        /// </summary>
        private English() { }
        /// <summary>
        /// LanguageService reads this in its property initializer, so creating that service also
        /// creates this object.
        /// </summary>
        public static English Instance => _Instance.Value;

        public string Only_enterprise_version_and_above_support_the_low_loss_mode =>
            "Only the enterprise version supports the low loss mode";
        /// <summary>
        /// These captions and SuccessCaption further down give the titles for the error, warning,
        /// tip and success kinds of message.
        /// </summary>
        public string ErrorCaption => "Error";
        public string WarningCaption => "Warning";
        public string TipCaption => "Tip";


        public string Are_you_sure_you_want_to_delete_it => "Are you sure you want to delete it?";
        public string EditTitle => "Edit Task";
        public string AddTitle => "Add Task";
        public string Source_connect_failed => "Source connect failed";
        public string Target_connect_failed => "Target connect failed";
        public string Save_Failed => "Save Failed";
        public string Level => "Level";
        public string TaskNum => "The upper limit of supported tasks";

        /// <summary>
        /// Each of these names one global parameter whose value was malformed; the text is fixed
        /// and does not include the bad value.
        /// </summary>
        public string Field_Detection_Config_Exception => "Field Detection config exception";
        public string Incremental_Get_Config_Exception => "Incremental Get config exception";
        public string Query_Timeout_Config_Exception => "Query Timeout config exception";
        public string Sleep_Time_Config_Exception => "Sleep Time config exception";
        public string Init_Timeout_Config_Exception => "Init Timeout config exception";
        public string Time_Optimize_Config_Exception => "Time Optimize config exception";

        public string Low_Loss_Config_Exception => "Low loss mode config exception";
        public string Max_Threads_Config_Exception => "Max threads config exception";
        public string Language_Config_Exception => "Language config exception";

        public string Minute => "min";
        public string Limitless => "Count is limitless";
        /// <summary>
        /// Members written with "{ get; } =" store their text once at construction, while "=&gt;"
        /// members return their literal on every read; both give the same text each time.
        /// </summary>
        public string AuthMessage { get; } = "";
        public string Failed_to_process_foreign_key { get; } = "Failed to process foreign key";
        public string The_deleted_data_will_be_processed_first { get; } = "The deleted data will be processed first";
        public string Init { get; } = "Init";

        public string During_the_stopping_process_please_rerun => "";
        public string The_task_has_not_generated_any_logs_today { get; } = "The task has not generated any logs today";
        public string Stop => "";

        public string Run_successfully { get; } = "Run successfully";
        public string SuccessCaption { get; } = "Success";

        public string Saved_successfully { get; } = "Saved successfully";
        public string Time_optimization_suggestions { get; } = "Time optimization suggestions";
        public string Please_fill_in_the_connection_information { get; } = "Please fill in the connection information";
        public string Please_use_mutually_communicable_ip_addresses { get; } = "Please use mutually communicable ip addresses";

        public string Please_select_a_database { get; } = "Please select a database";

        /// <summary>
        /// The wording excludes version 5.6.4 itself as well as older versions.
        /// </summary>
        public string The_source_does_not_support_MySQL_below_5_6_4 =>
            "The source does not support MySQL version 5.6.4 and below";

        public string The_target_does_not_support_MySQL_below_5_6_4 =>
            "The target does not support MySQL version 5.6.4 and below";

        public string Synchronization_is_prohibited_for_the_same_database { get; } = "Synchronization is prohibited for the same database";

        public string Batch_generation_tasks_are_not_supported_for_different_types_of_databases_Please_select_a_table { get; } = "Batch generation tasks are not supported for different types of databases,Please select a table";

        public string Assist_database_can_not_sync => "Assist database can not sync";
        public string The_software_will_automatically_generate_a_batch_of_table_tasks { get; } = "The software will automatically generate a batch of table tasks";

        public string Batch_settings_successful { get; } = "Batch settings successful";
        public string Please_select_a_table { get; } = "Please select a table";

        public string The_same_table_can_not_sync { get; } = "The same table can not sync";
        public string The_target_has_duplicate_fields { get; } = "The target has duplicate fields";
        public string Please_enter_the_task_name => "Please enter the task name";
        public string There_is_already_a_task_with_the_same_source_to_target { get; } = "There is already a task with the same source to target";
        public string The_source_does_not_have_a_primary_key_field { get; } = "The source does not have a primary key field";
        public string The_source_primary_key_field_must_specify_the_target_field { get; } = "The source primary key field must specify the target field";
        public string Source_non_self_increasing_to_Target_self_increasing_mapping_error { get; } = "Source Non self increasing to Target self increasing mapping error";
        public string Source_multiple_primary_keys_mapping_error { get; } = "Source multiple primary keys mapping error";
        public string Detected_mapping_from_source_primary_key_to_target_non_primary_key { get; } = "Detected mapping from source primary key to target non primary key";
        public string Please_ensure_that_an_index_has_been_created_in_the_target_field { get; } = "Please ensure that an index has been created in the target field";
        public string The_source_field_differs_from_the_current_configuration_and_the_difference_field { get; } = "The source field differs from the current configuration and the difference field";
        public string Please_re_edit_the_configuration_and_save_it { get; } = "Please re-edit the configuration and save it";
        public string Please_add_or_modify_the_corresponding_fields_on_the_target_end_or_re_edit_the_configuration_and_save_it { get; } = "Please add or modify the corresponding fields on the target end or re-edit the configuration and save it";
        public string Ignore => "Ignore";


        public string Delete_failed { get; } = "Delete failed";
        public string The_self_increment_field_of_the_source_must_be_the_primary_key { get; } = "The self increment field of the source must be the primary key";
        public string Optimize_time { get; } = "Optimize time";
        public string Insert_failed { get; } = "Insert failed";
        public string Update_failed { get; } = "Update failed";
        public string Insert_successfully { get; } = "Insert successfully";
        public string Update_successfully { get; } = "Update successfully";
        public string Delete_successfully { get; } = "Delete successfully";
        public string Different_primary_key { get; } = "Different primary key";
        public string The_source_primary_key_does_not_exist { get; } = "The source primary key does not exist";
        public string The_source_primary_key_has_been_changed { get; } = "The source primary key has been changed";
        public string Global_Parameters_Config_Exception { get; } = "Global Parameters config exception";
        /// <summary>
        /// The text states the rule from the other side, as the time optimization count being
        /// greater than the incremental count.
        /// </summary>
        public string Increment_must_less_than_TimeOptimizationCount { get; } = "Time optimization count must be greater than incremental count";

        /// <summary>
        /// Each formatting method puts its argument into a fixed sentence; for example,
        /// Ask_Set_MaxThreads(8) returns "Are you sure you want to set the maximum number of
        /// threads to 8?".
        /// </summary>
        public string Ask_Set_MaxThreads(int MaxThreadCount) =>
            $"Are you sure you want to set the maximum number of threads to {MaxThreadCount}?";

        public string Limit_Task_Num(int n) =>
             $"The upper limit of supported tasks is {n}";
        /// <summary>
        /// The caller's message follows a CRLF break, so it sits on its own line under the hint;
        /// the hint itself speaks of parentheses.
        /// </summary>
        public string Handling_exception_Please_check_if_the_table_name_or_key_contains_point(string message) =>
            $"Handling exception. Please check if the table name or key contains parentheses.\r\n{message}";

        /// <summary>
        /// Uses the same layout: a fixed heading, CRLF, then the caller's message unchanged, so a
        /// message "x" ends the text as "\r\nx".
        /// </summary>
        public string Different_number_of_source_and_destination_index_columns_were_found_while_processing_the_error_message(string message) =>
            $"Handling exception. Different number of source and destination index columns were found while processing.\r\n{message}";
        /// <summary>
        /// How_many_times_to_retry(3) returns "Try 3 more times to ensure reliability".
        /// </summary>
        public string How_many_times_to_retry(int TryCount) =>
            $"Try {TryCount} more times to ensure reliability";

        /// <summary>
        /// The period is printed as a bare number, with no unit attached.
        /// </summary>
        public string Are_you_sure_you_want_to_batch_set_the_period(int BatchPeriod) =>
            $"Are you sure you want to batch set the period to {BatchPeriod}?";
        /// <summary>
        /// Short labels for the current license, the confirm action and the success or failure of
        /// run, refresh and mirror sync operations.
        /// </summary>
        public string CurrentTrialText => "Current licence";
        public string ConfirmText => "OK";
        public string JobSyncFailHint => "Run failed";
        public string FlushSyncSuccessHint => "Refresh succeeded";
        public string FlushSyncFailHint => "Refresh failed";
        public string MirrorSyncSuccessHint => "Mirror sync succeeded";
        public string MirrorSyncFailHint => "Mirror sync failed";
        public string MongodbHasHint => "MongoDB is not supported";
    }
}
