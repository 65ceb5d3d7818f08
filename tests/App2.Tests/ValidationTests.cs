/*
 * Tests the Validation helpers directly. Each returns a result with a flag and a message. The
 * assembly attribute below turns off parallel test runs for every test class: they all share
 * Session state and swap the process-wide Console streams.
 */
using BizBillingApp.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App2.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void RequiredValidation_RefusesNullAndEmpty_AcceptsText()
        {
            Assert.Equal("Value Required", Validation.requiredvalidation(null).message);
            Assert.False(Validation.requiredvalidation("").flag);
            // Only null and "" are refused, so a single space passes.
            Assert.True(Validation.requiredvalidation(" ").flag);
        }

        [Fact]
        public void UserNameValidation_NeedsThreeCharacters_AndRequiredStopsFirst()
        {
            // With the second argument true, an empty value gets "Value Required" before the
            // length rule is checked.
            Assert.Equal("Value Required", Validation.UserNamevalidation("", true).message);
            Assert.Equal("Enter at least 3 characters.", Validation.UserNamevalidation("ab", true).message);
            Assert.True(Validation.UserNamevalidation("abc", true).flag);
            // With false, a short name is still refused, but null passes.
            Assert.False(Validation.UserNamevalidation("ab", false).flag);
            Assert.True(Validation.UserNamevalidation(null, false).flag);
        }

        [Fact]
        public void NotEmptyValidation_RefusesEmptyOnlyWhenRequired()
        {
            Assert.False(Validation.NotEnptyvalidation(null, true).flag);
            Assert.True(Validation.NotEnptyvalidation("x", true).flag);
            // null is refused only when the second argument is true.
            Assert.True(Validation.NotEnptyvalidation(null, false).flag);
        }
    }
}
