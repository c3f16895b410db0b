namespace SYLERO.CarManager.ServiceHost.Entity
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 扩展信息（token键的后半部分）
        /// </summary>
        public string Extend { get; set; }
    }
}
