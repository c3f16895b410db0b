using SYLERO.CarManager.ServiceHost.Common;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using SYLERO.CarManager.ServiceHost.Entity;
using Xunit;

namespace Common.Tests
{
    public class SessionTests
    {
        [Fact]
        public void DecryptReversesEncryptWithFixedAndGeneratedKeys()
        {
            foreach (var key in new[] { "changeme", Md5Helper.Instance.GenerateKey() })
            {
                string secret = Md5Helper.Instance.EncryptString("SYLERO.张三.7", key);
                Assert.Equal("SYLERO.张三.7", Md5Helper.Instance.DecryptString(secret, key));
            }
        }

        [Fact]
        public void TokenAcceptsTheClientsNextCountOnly()
        {
            Session.Instance.CreateToken(new UserInfo { Id = 9001, UserName = "wangwu", Extend = "pc" });
            Assert.True(Session.Instance.CheckeToken(Md5Helper.Instance.EncryptString("SYLERO.wangwu.1", "changeme")));
            Assert.False(Session.Instance.CheckeToken(Md5Helper.Instance.EncryptString("SYLERO.nobody.1", "changeme")));
        }
    }
}
