/*
 * A minimal result type; SuccessResult builds a success response whose Message stays null.
 */
using Newtonsoft.Json;

namespace DBSync.Models
{
    /// <summary>
    /// 暂时用于webapi的响应类
    /// </summary>
    public class Response
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public static Response SuccessResult()
        {
            return new Response { IsSuccess = true };
        }
    }
}
