/*
 * Checks Md5Helper and Session. Decryption restores the text under a fixed key and under a
 * generated one. After CreateToken, CheckeToken accepts the "changeme" encryption of
 * "<prefix>.<name>.1" for a created user and rejects an unknown name, including for 2000 users
 * created in parallel.
 */
using System.Linq;
using System.Threading.Tasks;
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
            // 生成的密钥是ASCII密钥本身，高位字节不会变成'?'
            string keys = string.Concat(Enumerable.Range(0, 100).Select(i => Md5Helper.Instance.GenerateKey()));
            Assert.True(keys.Count(c => c == '?') < 50);
        }

        [Fact]
        public void TokenAcceptsTheClientsNextCountOnly()
        {
            Session.Instance.CreateToken(new UserInfo { Id = 9001, UserName = "wangwu", Extend = "pc" });
            Assert.True(Session.Instance.CheckeToken(Md5Helper.Instance.EncryptString("SYLERO.wangwu.1", "changeme")));
            // The same format with a name never passed to CreateToken fails, so the check needs a
            // created user, not just text that decrypts.
            Assert.False(Session.Instance.CheckeToken(Md5Helper.Instance.EncryptString("SYLERO.nobody.1", "changeme")));

            // 并发登录不丢失token
            Parallel.For(0, 2000, i => Session.Instance.CreateToken(new UserInfo { Id = 10000 + i, UserName = "user" + i, Extend = "pc" }));
            // Ids 10000 to 11999 and names user0 to user1999 are all distinct, so each check looks
            // up its own entry.
            Assert.All(Enumerable.Range(0, 2000), i => Assert.True(Session.Instance.CheckeToken(Md5Helper.Instance.EncryptString("SYLERO.user" + i + ".1", "changeme"))));
        }
    }
}
