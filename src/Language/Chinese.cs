using System;

namespace DBSync.Language
{
    /// <summary>
    /// Supplies the Simplified Chinese interface text for ILanguage as fixed strings and small
    /// formatting methods, reached only through the shared Instance because the constructor is
    /// private.
    /// </summary>
    public class Chinese:ILanguage
    {
        /// <summary>
        /// Lazy built from a factory with no mode argument uses thread-safe initialization, so
        /// concurrent first reads of Instance create exactly one Chinese object, and nothing is
        /// built until Instance is first read.
        /// </summary>
        private static Lazy<Chinese> _Instance = new Lazy<Chinese>(() => new Chinese());
        
        /// <summary>
        /// Kept private so no other code can create a second copy; the class holds no state, so one
        /// instance can serve every caller.
        /// </summary>
        private Chinese()
        {

        }

        public static Chinese Instance
        {
            // The first read runs the factory above and caches the result; every later read
            // returns that same cached object.
            get => _Instance.Value;
        }

       



        /// <summary>
        /// Each text member below is an expression-bodied getter returning a constant literal, so
        /// reading it has no side effects and yields identical text every time.
        /// </summary>
        public string Only_enterprise_version_and_above_support_the_low_loss_mode => "只有企业版以上支持低损耗模式";
        public string ErrorCaption => "错误";
        public string WarningCaption => "警告";
        public string TipCaption => "提示";
        public string Are_you_sure_you_want_to_delete_it => "是否确定删除？";
        public string EditTitle => "编辑";
        public string AddTitle => "添加";
        public string Source_connect_failed => "源连接失败！";
        public string Target_connect_failed => "目标连接失败！";
        public string Save_Failed => "保存失败！";
        public string Level => "级别";
        public string TaskNum => "任务数";
        public string Field_Detection_Config_Exception => "字段检测设置异常";
        public string Incremental_Get_Config_Exception => "增量获取设置异常";
        public string Query_Timeout_Config_Exception => "查询超时设置异常";
        public string Sleep_Time_Config_Exception => "休眠时间设置异常";
        public string Init_Timeout_Config_Exception => "初始化超时设置异常";
        public string Time_Optimize_Config_Exception => "时间优化设置异常";
        public string Low_Loss_Config_Exception => "低损耗设置异常";
        public string Max_Threads_Config_Exception => "最大线程数设置异常";
        public string Language_Config_Exception => "语言设置异常";
        public string Minute => "分";
        public string Limitless => "无限制";
        public string AuthMessage => "授权数超过限制，请联系作者,微信：example_contact";
        public string Failed_to_process_foreign_key => "处理外键失败";
        public string The_deleted_data_will_be_processed_first => "会优先处理删除的数据";
        public string Init => "初始化";
        public string During_the_stopping_process_please_rerun => "停止过程中，请等下一次再运行";
        public string The_task_has_not_generated_any_logs_today => "任务今天还没产生任何日志";
        /// <summary>
        /// The property is named Stop, but its text reads as paused, which matters wherever the
        /// text is shown to the user.
        /// </summary>
        public string Stop => "已暂停";
        public string Run_successfully => "运行成功";
        public string SuccessCaption => "成功";
        public string Saved_successfully => "保存成功";
        public string Time_optimization_suggestions => "时间优化建议";
        public string Please_fill_in_the_connection_information => "请填写连接信息";
        public string Please_use_mutually_communicable_ip_addresses => "请使用相互通讯的IP地址";
        public string Please_select_a_database => "请选择数据库";
        /// <summary>
        /// This and the next member differ only in whether the version message names the source
        /// side or the target side.
        /// </summary>
        public string The_source_does_not_support_MySQL_below_5_6_4 => "源不支持MySQL 5.6.4一下版本";
        public string The_target_does_not_support_MySQL_below_5_6_4 => "目标不支持MySQL 5.6.4一下版本";
        public string Synchronization_is_prohibited_for_the_same_database => "禁止同一个数据库之间同步";
        public string Batch_generation_tasks_are_not_supported_for_different_types_of_databases_Please_select_a_table => "不支持不同类型数据库批量生成任务,请选择表";
        public string Assist_database_can_not_sync => "辅助数据库不能同步";
        public string The_software_will_automatically_generate_a_batch_of_table_tasks => "软件将自动产生一批表任务";
        public string Batch_settings_successful => "批量设置成功";
        public string Please_select_a_table => "请选择表";
        public string The_same_table_can_not_sync => "相同表不能同步";
        public string The_target_has_duplicate_fields => "目标存在重复字段";
        public string Please_enter_the_task_name => "请输入任务名";
        public string There_is_already_a_task_with_the_same_source_to_target => "已经存在相同源到目标的任务";
        public string The_source_does_not_have_a_primary_key_field => "源没有主键字段";
        public string The_source_primary_key_field_must_specify_the_target_field => "源主键字段必须指定目标字段";
        public string Source_non_self_increasing_to_Target_self_increasing_mapping_error => "源非自增到目标自增,映射错误";
        public string Source_multiple_primary_keys_mapping_error => "源多个主键映射出错";
        public string Detected_mapping_from_source_primary_key_to_target_non_primary_key => "检测到：源主键映射到目标非主键的字段上";
        public string Please_ensure_that_an_index_has_been_created_in_the_target_field => "请确保目标字段上已创建索引";

        public string The_source_field_differs_from_the_current_configuration_and_the_difference_field => "源字段与当前配置不一样,差异字段";
        public string Please_re_edit_the_configuration_and_save_it => "请重新编辑配置并保存";
        public string Please_add_or_modify_the_corresponding_fields_on_the_target_end_or_re_edit_the_configuration_and_save_it => "请在目标端添加或修改对应的字段,也可以重新编辑配置并保存";
        public string Ignore => "忽略";
        /// <summary>
        /// Both {0} placeholders take the same argument, so a MaxThreadCount of 8 puts 8 in both
        /// the stated maximum and the proposed setting.
        /// </summary>
        public string Ask_Set_MaxThreads(int MaxThreadCount) => String.Format("安全在式下,最大线程数量为{0}是否设置最大线程数量为{0}？", MaxThreadCount);
        public string Delete_failed => "删除失败";
        public string The_self_increment_field_of_the_source_must_be_the_primary_key => "源 的自增字段必须是主键";
        public string Optimize_time => "优化时间";
        public string Insert_failed => "新增失败";
        public string Update_failed => "更新失败";
        public string Insert_successfully => "新增成功";
        public string Update_successfully => "更新成功";
        public string Delete_successfully => "删除成功";
        public string Different_primary_key => "主键不一致";
        public string The_source_primary_key_does_not_exist => "源不存在该主键";
        public string The_source_primary_key_has_been_changed => "源主键已更改";
        public string Global_Parameters_Config_Exception => "全局参数设置异常";
        public string Increment_must_less_than_TimeOptimizationCount => "自增 必须小于 建议时间优化行数";
        /// <summary>
        /// The count is inserted into the safe-edition limit text, so n = 5 yields a message that
        /// names 5 as the maximum number of tasks.
        /// </summary>
        public string Limit_Task_Num(int n) => String.Format("<安全版>最多只能创建{0}个任务", n);
        /// <summary>
        /// The caller's message is placed after the exception label and before the hint about dots
        /// in table or key names; a null message formats as an empty string.
        /// </summary>
        public string Handling_exception_Please_check_if_the_table_name_or_key_contains_point(string message) =>
            String.Format("处理异常：{0},请检查表名或键是否包含点", message);
        /// <summary>
        /// Uses the same layout as the previous method, but the hint says that the source and
        /// target index column counts differ.
        /// </summary>
        public string Different_number_of_source_and_destination_index_columns_were_found_while_processing_the_error_message(string message)=>
            String.Format("处理异常：{0},源和目标索引列数量不相同", message);
        /// <summary>
        /// A TryCount of 3 produces text saying the task is retried 3 times and the middleware is
        /// run if it still fails.
        /// </summary>
        public string How_many_times_to_retry(int TryCount)=> String.Format("循环{0}次尝试运行任务，如果失败，则运行中间件", TryCount);
        /// <summary>
        /// The period is inserted exactly as given, and the text names no unit for it.
        /// </summary>
        public string Are_you_sure_you_want_to_batch_set_the_period(int BatchPeriod) => String.Format("是否确定批量设置间隔 {0}", BatchPeriod);
        public string CurrentTrialText => "当前授权";
        public string ConfirmText => "确定";
        public string JobSyncFailHint => "运行失败";
        public string FlushSyncSuccessHint => "刷新成功";
        public string FlushSyncFailHint => "刷新失败";
        public string MirrorSyncSuccessHint => "镜像同步成功";
        public string MirrorSyncFailHint => "镜像同步失败";
        /// <summary>
        /// Returns a fixed notice that MongoDB is not supported; unlike the methods above, it takes
        /// no argument to vary the wording.
        /// </summary>
        public string MongodbHasHint => "不支持MongoDB";
    }
}
