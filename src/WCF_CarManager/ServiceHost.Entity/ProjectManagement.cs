namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class ProjectManagement
    {
    }
}
