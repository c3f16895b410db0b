using System;
using System.ComponentModel;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// APi结果代码
    /// </summary>
    [Serializable]
    public class ApiResultCode
    {
        /// <summary>
        /// 参数为空
        /// </summary>
        [Description("参数为空")]
        public const int ArgumentNull = 100000000;
        /// <summary>
        /// 参数不合法
        /// </summary>
        [Description("参数不合法")]
        public const int ArgumentInvalid = 100000001;
        /// <summary>
        /// 数据异常
        /// </summary>
        [Description("数据异常")]
        public const int DataException = 100000002;
        /// <summary>
        /// 失败
        /// </summary>
        [Description("失败")]
        public const int Failed = 100000003;

        /// <summary>
        /// 时间异常
        /// </summary>
        [Description("客户端工作机时间不对")]
        public const int ErroTime = 100000004;
        /// <summary>
        /// 令牌不合法
        /// </summary>
        [Description("令牌不合法")]
        public const int TokenError = 100000005;

        #region 业务
        /// <summary>
        /// 订单中无商品
        /// </summary>
        [Description("订单中无商品")]
        public const int OrderProductEmpty = 200000001;

        /// <summary>
        /// App版本表无版本信息
        /// </summary>
        [Description("App版本表无版本信息")]
        public const int AppVersionEmpty = 200000002;

        /// <summary>
        /// App订单表无信息
        /// </summary>
        [Description("App订单表无信息")]
        public const int AppOrderEmpty = 200000003;
        /// <summary>
        /// App订单表没有满足条件的数据
        /// </summary>
        [Description("App订单表没有满足条件的数据")]
        public const int AppQueryOrderEmpty = 200000004;

        #endregion
    }
}
