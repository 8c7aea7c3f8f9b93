/*
 * Declares a source of display texts in which every member returns a string. Most members are
 * read-only properties. A few are methods that take a number or a message, so the text they return
 * can depend on that value. No member here has a body, so adding one obliges every implementing
 * class to supply it.
 */
namespace DBSync.Language
{
    public interface ILanguage
    {
        string Only_enterprise_version_and_above_support_the_low_loss_mode { get; }
        /// <summary>
        /// These are caption texts for error, warning and tip; SuccessCaption further down
        /// completes the set.
        /// </summary>
        string ErrorCaption { get; }
        string WarningCaption { get; }
        string TipCaption { get; }
        string Level { get; }
        string TaskNum { get; }
        string Are_you_sure_you_want_to_delete_it { get; }
        string EditTitle { get; }
        string AddTitle { get; }
        string Source_connect_failed { get; }
        string Target_connect_failed { get; }
        /// <summary>
        /// This is a method rather than a property because the thread count is passed in, so the
        /// returned text can vary with it.
        /// </summary>
        string Ask_Set_MaxThreads(int MaxThreadCount);
        string Save_Failed { get; }
        /// <summary>
        /// The task limit is passed in as n for the same reason.
        /// </summary>
        string Limit_Task_Num(int n);
        /// <summary>
        /// There is one exception text per configuration setting, running from the global
        /// parameters down to language.
        /// </summary>
        string Global_Parameters_Config_Exception { get; }
        string Field_Detection_Config_Exception { get; }
        string Incremental_Get_Config_Exception { get; }
        string Query_Timeout_Config_Exception { get; }
        string Sleep_Time_Config_Exception { get; }
        string Init_Timeout_Config_Exception { get; }
        string Time_Optimize_Config_Exception { get; }
        string Low_Loss_Config_Exception { get; }
        string Max_Threads_Config_Exception { get; }
        string Language_Config_Exception { get; }
        string Minute { get; }
        string Limitless { get; }
        string AuthMessage { get; }
        string Failed_to_process_foreign_key { get; }
        string The_deleted_data_will_be_processed_first { get; }
        string Init { get; }
        string During_the_stopping_process_please_rerun { get; }
        string The_task_has_not_generated_any_logs_today { get; }
        string Stop { get; }
        string Run_successfully { get; }
        string SuccessCaption { get; }
        string Saved_successfully { get; }
        string Time_optimization_suggestions { get; }
        string Please_fill_in_the_connection_information { get; }
        string Please_use_mutually_communicable_ip_addresses { get; }
        string Please_select_a_database { get; }
        string The_source_does_not_support_MySQL_below_5_6_4 { get; }
        string The_target_does_not_support_MySQL_below_5_6_4 { get; }
        string Synchronization_is_prohibited_for_the_same_database { get; }
        string Batch_generation_tasks_are_not_supported_for_different_types_of_databases_Please_select_a_table { get; }
        string Assist_database_can_not_sync { get; }
        string The_software_will_automatically_generate_a_batch_of_table_tasks { get; }
        string Batch_settings_successful { get; }
        string Please_select_a_table { get; }
        string The_same_table_can_not_sync { get; }
        string The_target_has_duplicate_fields { get; }
        string Please_enter_the_task_name { get; }
        string There_is_already_a_task_with_the_same_source_to_target { get; }

        /// <summary>
        /// These texts cover primary-key and field-mapping checks between the source and the
        /// target.
        /// </summary>
        string The_source_does_not_have_a_primary_key_field { get; }
        string The_source_primary_key_field_must_specify_the_target_field { get; }
        string Source_non_self_increasing_to_Target_self_increasing_mapping_error { get; }
        string Source_multiple_primary_keys_mapping_error { get; }
        string Detected_mapping_from_source_primary_key_to_target_non_primary_key { get; }
        string Please_ensure_that_an_index_has_been_created_in_the_target_field { get; }
        /// <summary>
        /// These two take the error message as an argument, so the returned text can include it.
        /// </summary>
        string Handling_exception_Please_check_if_the_table_name_or_key_contains_point(string message);
        string Different_number_of_source_and_destination_index_columns_were_found_while_processing_the_error_message(string message);

        /// <summary>
        /// These texts cover a source field set that differs from the saved configuration.
        /// </summary>
        string The_source_field_differs_from_the_current_configuration_and_the_difference_field { get; }
        string Please_re_edit_the_configuration_and_save_it { get; }

        string Please_add_or_modify_the_corresponding_fields_on_the_target_end_or_re_edit_the_configuration_and_save_it { get; }


        string Ignore { get; }

        string The_self_increment_field_of_the_source_must_be_the_primary_key { get; }

        string Optimize_time { get; }

        /// <summary>
        /// These are outcome texts for each write kind: failed and successful, for insert, update
        /// and delete.
        /// </summary>
        string Insert_failed { get; }
        string Update_failed { get; }
        string Delete_failed { get; }
        string Insert_successfully { get; }
        string Update_successfully { get; }
        string Delete_successfully { get; }
        string Different_primary_key { get; }
        string The_source_primary_key_does_not_exist { get; }
        string The_source_primary_key_has_been_changed { get; }
        string Increment_must_less_than_TimeOptimizationCount { get; }
        /// <summary>
        /// Like Ask_Set_MaxThreads, these take their number as an argument: the retry count and the
        /// batch period.
        /// </summary>
        string How_many_times_to_retry(int TryCount);
        string Are_you_sure_you_want_to_batch_set_the_period(int BatchPeriod);
        string CurrentTrialText { get; }
        string ConfirmText { get; }
        /// <summary>
        /// These are hint texts for job, flush and mirror sync outcomes, plus one for MongoDB.
        /// </summary>
        string JobSyncFailHint { get; }
        string FlushSyncSuccessHint { get; }
        string FlushSyncFailHint { get; }
        string MirrorSyncSuccessHint { get; }
        string MirrorSyncFailHint { get; }
        string MongodbHasHint { get; }
    }
}
