/*
 * Runs an action while holding a lock object kept for its key. Actions for the same key run one at
 * a time, and a wait longer than the timeout throws TimeoutException without running the action.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DBSync.Common
{
    /// <summary>
    /// 按名称加锁（同一目标表同时只执行一个操作）
    /// </summary>
    public class PathLock
    {
        private readonly ConcurrentDictionary<string, object> mLocks = new ConcurrentDictionary<string, object>();

        public void Lock(string key, TimeSpan timeout, Action action)
        {
            // Lock objects are never removed, so each distinct key keeps its object for the life
            // of this instance. Monitor is reentrant, so a nested Lock on the same key from the
            // same thread does not wait.
            var o = mLocks.GetOrAdd(key ?? "", k => new object());
            if (!Monitor.TryEnter(o, timeout))
                throw new TimeoutException($"等待锁超时：{key}");
            try
            {
                action();
            }
            finally
            {
                Monitor.Exit(o);
            }
        }
    }
}
