using System.Data;
using System.Threading.Tasks;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// Message header codes, one per notification kind. Each value is "FF" followed by two
    /// uppercase hex digits, and the codes run without gaps or repeats from FF01 to FF2C, so the
    /// next new code would be FF2D. Nothing here checks that values stay unique, so a repeated
    /// value has to be caught by hand. Because these are const, C# copies each value into every
    /// assembly that uses it when that assembly is built, so changing a value also means rebuilding
    /// those assemblies. Comparing with == or string.Equals is case-sensitive by default, so "ff0a"
    /// would not match FF0A.
    /// </summary>
    public static class TcpHeader
    {
        /// <summary>
        /// 连接状态
        /// </summary>
        public const string ConnectionState = "FF01";
        /// <summary>
        /// 他人登陆
        /// </summary>
        public const string OtherLogin = "FF02";
        /// <summary>
        /// 人员信息修改
        /// </summary>
        public const string StaffInfoChanged = "FF03";
        /// <summary>
        /// 用户信息修改
        /// </summary>
        public const string UserInfoChanged = "FF04";
        /// <summary>
        /// 厂家信息修改
        /// </summary>
        public const string FactoryInfoChanged = "FF05";
        /// <summary>
        /// 客户信息修改
        /// </summary>
        public const string CustomerInfoChanged = "FF06";
        /// <summary>
        /// 项目信息修改
        /// </summary>
        public const string ProjectInfoChanged = "FF07";
        /// <summary>
        /// 合同信息修改
        /// </summary>
        public const string ContractInfoChanged = "FF08";
        /// <summary>
        /// 设备信息修改
        /// </summary>
        public const string DeviceInfoChanged = "FF09";
        /// <summary>
        /// 仓管备库信息修改
        /// </summary>
        public const string StockInfoChanged = "FF0A";
        /// <summary>
        /// 入库状态变更
        /// </summary>
        public const string InStockStatus = "FF0B";
        /// <summary>
        /// 出库状态变更
        /// </summary>
        public const string OutStockStatus = "FF0C";
        /// <summary>
        /// 软件类型修改
        /// </summary>
        public const string SoftwareTypeChange = "FF0D";
        /// <summary>
        /// 软件方案修改
        /// </summary>
        public const string SoftwareInfoChange = "FF0E";
        /// <summary>
        /// 资料类型修改
        /// </summary>
        public const string DocmentTypeChange = "FF0F";
        /// <summary>
        /// 资料方案修改
        /// </summary>
        public const string DocmentInfoChange = "FF10";
        /// <summary>
        /// 车载平台类型修改
        /// </summary>
        public const string PlatformTypeChange = "FF11";
        /// <summary>
        /// 车载平台方案修改
        /// </summary>
        public const string PlatformInfoChange = "FF12";
        /// <summary>
        /// 系统方案类型修改
        /// </summary>
        public const string SystemTypeChange = "FF13";
        /// <summary>
        /// 系统方案状态变更
        /// </summary>
        public const string SystemInfoStatus = "FF14";
        /// <summary>
        /// 系统方案终审通知
        /// </summary>
        public const string SystemInfoSure = "FF15";
        /// <summary>
        /// 系统方案终审通过通知
        /// </summary>
        public const string SystemInfoSured = "FF16";
        /// <summary>
        /// 生产进度变更
        /// </summary>
        public const string ProductionStatus = "FF17";
        /// <summary>
        /// 安装信息变化
        /// </summary>
        public const string ProductionInstall = "FF18";
        ///<summary>
        /// 年检计划通过
        /// </summary>
        public const string PlanApproved = "FF19";
        ///<summary>
        /// 组织架构修改
        /// </summary>
        public const string TeamInfoChange = "FF1A";
        ///<summary>
        /// 故障维修接单
        /// </summary>
        public const string TaskAssigned = "FF1B";
        ///<summary>
       /// 维修工单信息变化
        /// </summary>
        public const string TaskInfoChange = "FF1C";
        ///<summary>
        /// 维修工单状态变化
        /// </summary>
        public const string TaskStatus = "FF1D";
        ///<summary>
        /// 附件信息变化
        /// </summary>
        public const string TaskFilesChanged = "FF1E";

        /// <summary>
        /// 故障处理问题上报
        /// </summary>
        public const string ProblemReported = "FF1F";
        /// <summary>
        /// 故障问题处理
        /// </summary>
        public const string ProblemDealed = "FF20";
        /// <summary>
        /// 方案确认请求通知
        /// </summary>
        public const string PlatformConfigApprove = "FF21";
        /// <summary>
        /// 方案确认状态变更通知
        /// </summary>
        public const string PlatformConfigStatus = "FF22";

        /// <summary>
        /// 年审审核操作请求通知
        /// </summary>
        public const string YearlySpectionApprove = "FF23";
        /// <summary>
        /// 年审通过
        /// </summary>
        public const string YearlySpectionApproved = "FF24";
        /// <summary>
        /// 故障完成审核通过
        /// </summary>
        public const string Repaired = "FF25";
        /// <summary>
        /// 通知业务操作接单
        /// </summary>
        public const string RepairOrderDeal = "FF26";
        /// <summary>
        /// 站内公告
        /// </summary>
        public const string SystemNotice = "FF27";
        /// <summary>
        /// 项目工单完工
        /// </summary>
        public const string ConcludingProject = "FF28";
        /// <summary>
        /// 合同工单完工
        /// </summary>
        public const string ConcludingContract = "FF29";

        /// <summary>
        /// 设备机型通知
        /// </summary>
        public const string DeviceTypeChange = "FF2A";
        /// <summary>
        /// 故障配置变更请求通知
        /// </summary>
        public const string RepairPlatCarconfig = "FF2B";
        /// <summary>
        /// 项目系统方案修改
        /// </summary>
        public const string ProjectSystemInfoChanged = "FF2C";
    }
}
