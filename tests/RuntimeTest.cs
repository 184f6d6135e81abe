/*
 * Covers a set of runtime helpers: the assertion class that throws AssertionError on each failed
 * check, and embedded test resources read through TestBase. It also covers a helper that sets a
 * backing field and raises PropertyChanged only on a real change, and a handler bound to one
 * property chosen by a lambda. Finally it tests a disposable scope that adds TLS 1.1 and 1.2 to
 * the process-wide security protocols and restores them afterwards, plus the Mono runtime check.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using Xunit;
using Zendera.Common.Util;
using Zendera.Common.Util.Language;
using Zendera.Common.Util.Runtime;
using Zendera.Common.Util.Test;
using UtilAssert = Zendera.Common.Util.Assertion.Assert;

namespace Zendera.Tests {
    public class RuntimeTest : TestBase {
        [Fact]
        public void AssertThrowsAssertionErrorOnEveryFailedCheck() {
            // Two nulls count as equal. A null against a value, a cast of null and a wrong type
            // all fail, and IsNotNull has its own default message.
            UtilAssert.AreEqual(null, null, "nulls");
            UtilAssert.AreEqual("a", "a", "equal");
            Assert.Equal("text", UtilAssert.CheckedCast<string>("text"));

            Assert.Equal("no", Assert.Throws<AssertionError>(() => UtilAssert.IsTrue(false, "no")).Message);
            Assert.Throws<AssertionError>(() => UtilAssert.IsFalse(true, "yes"));
            Assert.Throws<AssertionError>(() => UtilAssert.AreEqual("a", null, "null"));
            Assert.Throws<AssertionError>(() => UtilAssert.AreEqual("a", "b", "differ"));
            Assert.Throws<AssertionError>(() => UtilAssert.CheckedCast<string>(null));
            Assert.Throws<AssertionError>(() => UtilAssert.IsInstanceOf(1, typeof(string)));
            Assert.Throws<AssertionError>(() => UtilAssert.Fail("fail"));
            Assert.Equal("Reference must not be null", Assert.Throws<AssertionError>(() => UtilAssert.IsNotNull(null)).Message);
        }

        [Fact]
        public void TestBaseReadsAnEmbeddedResource() {
            Assert.Equal("embedded text", ReadTestResource("resource.txt"));
            Assert.Equal("embedded text", ReadGlobalTestResource("resource.txt"));
            // A missing resource surfaces as ArgumentNullException rather than as a null string.
            Assert.Throws<ArgumentNullException>(() => ReadTestResource("missing.txt"));
        }

        private class Model {
            public PropertyChangedEventHandler PropertyChanged;
            private int count;

            public int Count {
                get => count;
                // ChangeAndNotify assigns through the ref parameter and raises PropertyChanged
                // only when the value differs, so the second assignment of 1 raises nothing.
                set => PropertyChanged.ChangeAndNotify(this, ref count, value);
            }
        }

        [Fact]
        public void PropertyChangedUtilsNotifiesOnlyRealChangesOfTheNamedProperty() {
            var model = new Model();
            var raised = 0;
            model.PropertyChanged += PropertyChangedUtils.Handler(() => model.Count, (sender, e) => raised++);
            model.PropertyChanged += (sender, e) => Assert.Equal("Count", e.PropertyName);

            model.Count = 1;
            model.Count = 1;
            // With a null handler, ChangeAndNotify still stores the new value and returns true for
            // the change.
            PropertyChangedEventHandler handler = null;
            int field = 0;

            Assert.Equal(1, raised);
            Assert.True(handler.ChangeAndNotify(this, ref field, 2));
            Assert.Equal(2, field);
            // Handler requires a lambda that reads a property, and a method call is rejected.
            Assert.Throws<ArgumentException>(() => PropertyChangedUtils.Handler(() => model.ToString(), null));
        }

        [Fact]
        public void EnhancedTlsSecurityAddsAndThenRestoresTheProtocols() {
            // The security protocol setting is process-wide, so each TLS test saves it and
            // restores it in finally.
            SecurityProtocolType original = ServicePointManager.SecurityProtocol;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
            try {
                using (new EnhancedTlsSecurity()) {
                    // Inside the scope, TLS 1.1 and 1.2 are added to the Tls that was already set,
                    // and disposal restores the earlier value.
                    Assert.Equal(SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
                }
                Assert.Equal(SecurityProtocolType.Tls, ServicePointManager.SecurityProtocol);
                Assert.True(EnhancedTlsSecurity.CanEnhanceSecurity());
            } finally {
                ServicePointManager.SecurityProtocol = original;
            }
        }

        [Fact]
        public void DisposedEnhancedTlsSecurityLeavesALaterInstanceInForce() {
            SecurityProtocolType original = ServicePointManager.SecurityProtocol;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
            try {
                // One instance is created and disposed in a separate non-inlined method so that no
                // reference to it stays live. Forcing collection and finalization inside the
                // second scope then checks that the finished instance does not undo the setting of
                // the one still in use.
                DisposeOneInstance();
                using (new EnhancedTlsSecurity()) {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Assert.Equal(SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
                }
            } finally {
                ServicePointManager.SecurityProtocol = original;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DisposeOneInstance() {
            new EnhancedTlsSecurity().Dispose();
        }

        [Fact]
        public void IsMonoUnderMono() {
            // Passes only when the tests run on Mono.
            Assert.True(RuntimeUtils.IsMono);
        }
    }
}
