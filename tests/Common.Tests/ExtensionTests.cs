/*
 * Checks that ToStartDateTime truncates a time to midnight and ToEndDateTime to 23:59:59 of the
 * same day, and that IsNullOrEmpty is true for null or empty lists, arrays and dictionaries and
 * false once they hold one element.
 */
using System;
using System.Collections.Generic;
using SYLERO.CarManager.ServiceHost.Common.Extension;
using Xunit;

namespace Common.Tests
{
    public class ExtensionTests
    {
        [Fact]
        public void DayStartsAtMidnightAndEndsAtTheLastSecond()
        {
            var moment = new DateTime(2026, 12, 10, 15, 30, 45);
            Assert.Equal(new DateTime(2026, 12, 10, 0, 0, 0), moment.ToStartDateTime());
            // Equal needs exact ticks, so the end is 23:59:59 with no fraction, and a time such as
            // 23:59:59.5 on that day compares greater than it.
            Assert.Equal(new DateTime(2026, 12, 10, 23, 59, 59), moment.ToEndDateTime());
        }

        [Fact]
        public void IsNullOrEmptyForListsArraysAndDictionaries()
        {
            Assert.True(((List<int>)null).IsNullOrEmpty());
            Assert.True(new List<int>().IsNullOrEmpty());
            Assert.False(new List<int> { 1 }.IsNullOrEmpty());
            Assert.True(((IList<int>)new int[0]).IsNullOrEmpty());
            Assert.True(((int[])null).IsNullOrEmpty());
            Assert.False(new[] { 1 }.IsNullOrEmpty());
            Assert.True(new Dictionary<int, string>().IsNullOrEmpty());
            Assert.False(((IDictionary<int, string>)new Dictionary<int, string> { { 1, "a" } }).IsNullOrEmpty());
        }
    }
}
