namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 合同信息
    /// </summary>
    public class ContractInfo
    {
    }
}
