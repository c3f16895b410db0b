namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 厂家信息
    /// </summary>
    public class FactoryInfo
    {
    }
}
