/*
 * Process-wide state reached through the static Instance: cached lists of staff, customers, device
 * types, factories, projects and contracts, the user-id-to-endpoint map used by
 * SocketServerHelper, and login tokens. CreateToken issues a DES-encrypted token for each user;
 * when the same user logs in again, it notifies the earlier client over TCP and drops that
 * client's socket entry. CheckeToken accepts a token whose counter is one above a stored token and
 * stores the presented token in its place. Both token methods are synchronized on the instance.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.CompilerServices;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using SYLERO.CarManager.ServiceHost.Entity;

namespace SYLERO.CarManager.ServiceHost.Common
{
    public class Session
    {
        /// <summary>
        /// 用户token字典
        /// </summary>
        private Dictionary<string, string> dictionaryTokens = new Dictionary<string, string>();

        /// <summary>
        /// 在线用户tcpip与ip字典
        /// key:UserId
        /// value:Ip:port
        /// </summary>
        private Dictionary<int, string> dictionaryIps = new Dictionary<int, string>();

        /// <summary>
        /// 所有员工信息
        /// </summary>
        public List<StaffInfo> AllStaffOInfos { get; set; }

        /// <summary>
        /// 所有客户信息
        /// </summary>
        public List<CustomerInfo> AllCustomerInfos { get; set; }

        /// <summary>
        /// 所有设备类型
        /// </summary>
        public List<DeviceType> AllDeviceTypes { get; set; }

        /// <summary>
        /// 所有厂家信息
        /// </summary>
        public List<FactoryInfo> AllFactoryInfos { get; set; }

        /// <summary>
        /// 所有项目信息
        /// </summary>
        public List<ProjectManagement> AllProjectInfos { get; set; }

        /// <summary>
        /// 所有合同信息
        /// </summary>
        public List<ContractInfo> AllContractInfoes { get; set; }

        /// <summary>
        /// 在线用户tcpip与ip字典
        /// key:UserId
        /// value:Ip:port
        /// </summary>
        public Dictionary<int, string> DictionaeryIps
        {
            get { return dictionaryIps; }
            set { dictionaryIps = value; }
        }

        public static Session Instance { get; set; }
        static Session()
        {
            Instance = new Session();
        }

        #region 用户token维护
        /// <summary>
        /// Read once when the class initializes; Md5Helper uses its ASCII bytes as the DES key and
        /// IV, so it must be exactly 8 ASCII characters.
        /// </summary>
        private static readonly string tokenkey = ConfigurationManager.AppSettings["TokenKey"];//密钥，见宿主配置文件appSettings的TokenKey

        /// <summary>
        /// 生成Token
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public string CreateToken(UserInfo user)
        {
            // One token per pair of user id and Extend; a second login with the same pair replaces
            // the first.
            string key = string.Format("{0}-{1}", user.Id, user.Extend);
            //更新token
            if (dictionaryTokens.ContainsKey(key))
            {
                dictionaryTokens.Remove(key);
                //发消息给在线用户下线
                SocketServerHelper.Instance.SendMessage(string.Format("{0}{1}", TcpHeader.OtherLogin, key), user.Id);
                //移除在线用户tcpip连接
                SocketServerHelper.Instance.RmoveSocket(user.Id);
            }
            //加密
            string newToken = Md5Helper.Instance.EncryptString(string.Format("SYLERO.{0}.{1}", user.UserName, 0), tokenkey);
            // A newly created token encrypts the user name with counter 0.
            dictionaryTokens.Add(key, newToken);
            return newToken;
        }

        /// <summary>
        /// 验证token
        /// </summary>
        /// <param name="ktoken"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool CheckeToken(string ktoken)
        {
            // A malformed token makes decryption or int.Parse throw instead of returning false.
            bool res = false;
            //第一步：解密
            string[] words = Md5Helper.Instance.DecryptString(ktoken, tokenkey).Split('.');
            //第二步：用解密后的用户名和计数-1加密，校验其是否合法
            var num = int.Parse(words[2]) - 1;
            //将旧token加密得到新token，校验新token是否存在
            string oldToken = Md5Helper.Instance.EncryptString(string.Format("SYLERO.{0}.{1}", words[1], num), tokenkey);
            // Example: a stored token for counter 0 matches a presented token whose plaintext ends
            // in .1 for the same user name; the presented token then replaces it, so the next
            // accepted token must carry counter 2.
            if (dictionaryTokens.ContainsValue(oldToken))
            {
                // If several keys hold the same token text, the first one found is updated.
                string key = dictionaryTokens.Where(d => d.Value == oldToken).FirstOrDefault().Key;
                //更新字典中的token
                dictionaryTokens[key] = ktoken;
                res = true;
            }

            return res;
        }

        #endregion

        public bool IsUseDog { get; set; }
    }
}
