/*
 * Checks four helpers. LanguageSubst fills $Key$ placeholders from a dictionary. IsValidEMail
 * accepts full addresses and rejects one with no dot after @ or one with a space.
 * ToStringRecursive includes the inner exception's message, and AsyncHelper.RunSync returns a
 * task's result or rethrows its exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norrelix.Mvvm.ViewModel;
using Norrelix.Mvvm.ViewModel.Helpers;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class HelperTests
    {
        [Fact]
        public void LanguageSubstReplacesEachPlaceholder()
        {
            var text = VmHelper.LanguageSubst("Hi $Name$, you are $Age$",
                new Dictionary<string, string> { { "Name", "Ann" }, { "Age", "30" } });

            // Each $Key$ marker is replaced by its value: $Name$ becomes Ann and $Age$ becomes 30.
            Assert.Equal("Hi Ann, you are 30", text);
        }

        [Fact]
        public void IsValidEMailAcceptsAddressAndRejectsOthers()
        {
            Assert.True(RegexUtilities.IsValidEMail("ann.lee@example.com"));
            Assert.True(RegexUtilities.IsValidEMail("ann.lee@example.info"));
            Assert.False(RegexUtilities.IsValidEMail("ann.lee@example"));
            Assert.False(RegexUtilities.IsValidEMail("ann lee@example.com"));
        }

        [Fact]
        public void ToStringRecursiveNamesInnerException()
        {
            var ex = new InvalidOperationException("outer", new ArgumentException("inner cause"));

            var text = ex.ToStringRecursive();

            Assert.Contains("outer", text);
            Assert.Contains("inner cause", text);
        }

        [Fact]
        public void RunSyncReturnsResultAndRethrowsOriginalException()
        {
            Assert.Equal(5, AsyncHelper.RunSync(() => Task.FromResult(5)));

            // Task.Yield makes the throw happen after the task has started. The assertion needs
            // exactly ArgumentException, so an AggregateException wrapper would fail it.
            Assert.Throws<ArgumentException>(() => AsyncHelper.RunSync(async () =>
            {
                await Task.Yield();
                throw new ArgumentException("bad");
            }));
        }
    }
}
