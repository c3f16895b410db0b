/*
 * Checks CustomResult's factories: Fail() gives the Failed code with msg "失败" and is not a
 * success, a bare code such as 42 leaves msg null, an explicit message replaces the default text,
 * and the paged Success copies index, size, total, data and token.
 */
using SYLERO.CarManager.ServiceHost.Common;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    public class CustomResultTests
    {
        [Fact]
        public void FailTakesTheCodeTextUnlessGivenOne()
        {
            var fail = CustomResult.Fail();
            Assert.Equal(ApiResultCode.Failed, fail.result);
            Assert.Equal("失败", fail.msg);
            Assert.False(fail.Success());
            Assert.Null(CustomResult.Fail(42).msg);
            Assert.Equal("车牌重复", CustomResult.Fail(ApiResultCode.DataException, "车牌重复").msg);
        }

        [Fact]
        public void PagedSuccessCarriesThePage()
        {
            var rows = new[] { "粤A12345", "粤B67890" };
            var page = CustomResult.Success(2, 10, 35, rows, "token");
            Assert.True(page.Success());
            Assert.Equal(new[] { 2, 10, 35 }, new[] { page.pageIndex, page.pageSize, page.total });
            // Same rather than Equal: the result must hold the caller's array itself, not a copy.
            Assert.Same(rows, page.data);
            Assert.Equal("token", page.Token);
        }
    }
}
