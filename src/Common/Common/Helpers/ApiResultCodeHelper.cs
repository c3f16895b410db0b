/*
 * Builds a lookup, once per process, from each numeric code declared as a public field of
 * ApiResultCode to the text of its Description attribute, and answers queries against it;
 * CustomResult.Fail uses it to fill in a missing message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using SYLERO.CarManager.ServiceHost.Common.Extension;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// APi结果代码帮助类
    /// </summary>
    public static class ApiResultCodeHelper
    {
        /// <summary>
        /// 结果代码与描述字典
        /// </summary>
        private static readonly IDictionary<int, string> CodeTextDic;

        static ApiResultCodeHelper()
        {
            CodeTextDic = new Dictionary<int, string>();
            FieldInfo[] fields = typeof(ApiResultCode).GetFields();
            if (fields.IsNullOrEmpty())
            {
                return;
            }
            foreach (var field in fields)
            {
                var attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                var code = (int)field.GetValue(null);
                if (!CodeTextDic.ContainsKey(code))
                {
                    // Every public field must carry a Description attribute, or indexing the empty
                    // attribute array throws and the type initializer fails; when two fields share
                    // a code value, the first field seen keeps its text.
                    CodeTextDic.Add(code, ((DescriptionAttribute)attributes[0]).Description);
                }
            }
        }

        /// <summary>
        /// 获取结果代码描述
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetCodeText(int code)
        {
            if (!CodeTextDic.ContainsKey(code))
            {
                // An unknown code yields null instead of throwing.
                return null;
            }
            return CodeTextDic[code];
        }
    }
}
