namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 员工信息
    /// </summary>
    public class StaffInfo
    {
    }
}
