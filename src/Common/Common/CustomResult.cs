using SYLERO.CarManager.ServiceHost.Common.Helpers;

namespace SYLERO.CarManager.ServiceHost.Common
{
    /// <summary>
    /// 自定义处理结果
    /// </summary>
    public class CustomResult
    {
        /// <summary>
        /// 处理结果
        /// </summary>
        public int result { get; set; }

        /// <summary>
        /// 处理讯息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 数据总数
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int pageIndex { get; set; }

        /// <summary>
        /// 每页记录数
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// 附带数据
        /// </summary>
        public object data { get; set; }

        /// <summary>
        /// 令牌
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        /// <returns></returns>
        public bool Success()
        {
            // Only code 1 counts as success; every ApiResultCode value, including Failed, reads as
            // failure.
            return result == 1;
        }

        /// <summary>
        /// 请求成功静态方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static CustomResult Success(object d, string token = "")
        {
            // msg stays null and paging fields stay 0 in this overload; Token defaults to an empty
            // string, not null.
            return new CustomResult
            {
                result = 1,
                data = d,
                Token = token
            };
        }

        /// <summary>
        /// 返回带分页
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <param name="d"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static CustomResult Success(int pageIndex, int pageSize, int total, object d, string token = "")
        {
            return new CustomResult
            {
                result = 1,
                data = d,
                pageIndex = pageIndex,
                pageSize = pageSize,
                total = total,
                Token = token
            };
        }

        /// <summary>
        /// 请求失败静态方法
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static CustomResult Fail(int result = ApiResultCode.Failed, string msg = null, object d = null)
        {
            if (string.IsNullOrEmpty(msg))
            {
                // With no message given, the text is the Description of the matching ApiResultCode
                // constant; an unknown code leaves msg null.
                msg = ApiResultCodeHelper.GetCodeText(result);
            }
            // Fail never sets Token or the paging fields, so they stay at their defaults.
            return new CustomResult
            {
                result = result,
                msg = msg,
                data = d
            };
        }
    }
}
