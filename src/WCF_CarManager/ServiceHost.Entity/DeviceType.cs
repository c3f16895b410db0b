namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public class DeviceType
    {
    }
}
