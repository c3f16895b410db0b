namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 客户信息
    /// </summary>
    public class CustomerInfo
    {
    }
}
