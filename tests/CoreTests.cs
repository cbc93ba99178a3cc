/*
 * Tests the core library: the Castle class factory built from XML config files, the interceptor
 * that turns exceptions into SOAP faults according to attributes, exception wrapping, argument
 * formatting and the retrying data template. CastleClassFactory.Instance is one object for the
 * whole process, and several tests shut it down or add files to it. The assembly attribute below
 * therefore runs tests one at a time, and the constructor adds the config files again before each
 * test.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Autodesk.Social.Core;
using Autodesk.Social.Core.ExceptionHandling;
using Autodesk.Social.Core.Implementation.Logging;
using Autodesk.Social.Core.InversionOfControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Components are resolved through this interface, so calls on them pass through the
    /// interceptor named in the attributes.
    /// </summary>
    public interface IThrower
    {
        void Throw(Exception exception);
    }

    public class MappedFault { }

    public class DefaultFault { }

    /// <summary>
    /// With this mapping the test at 623 expects an ArgumentException to become
    /// FaultException&lt;MappedFault&gt; and any other exception
    /// FaultException&lt;DefaultFault&gt;.
    /// </summary>
    [SoapFaultExceptionHandling(Exception = typeof(ArgumentException), Fault = typeof(MappedFault))]
    [SoapFaultExceptionHandling(DefaultFault = typeof(DefaultFault))]
    [Castle.Core.Interceptor(typeof(ExceptionInterceptor))]
    public class MappingThrower : IThrower
    {
        public void Throw(Exception exception) { throw exception; }
    }

    /// <summary>
    /// The attribute names no fault, and the test at 628 expects the same exception type back as a
    /// new instance.
    /// </summary>
    [SoapFaultExceptionHandling]
    [Castle.Core.Interceptor(typeof(ExceptionInterceptor))]
    public class PlainThrower : IThrower
    {
        public void Throw(Exception exception) { throw exception; }
    }

    /// <summary>
    /// Has only a parameterless constructor; the test at 641 expects WrapException to fall back to
    /// a plain Exception for it.
    /// </summary>
    public class NoMessageConstructorException : Exception { }

    public class CoreTests
    {
        public CoreTests()
        {
            CastleClassFactory.Instance.AddConfigFile("CoreCastle.config");
            CastleClassFactory.Instance.AddConfigFile("TestCastle.config");
        }

        [Fact]
        public void CastleClassFactoryResolvesComponentsFromXmlFiles()
        {
            Assert.IsType<ArgumentFormatter>(CastleClassFactory.Instance.Resolve<IArgumentFormatter>());
            Assert.NotNull(CastleClassFactory.Instance.Resolve<IThrower>("plainThrower"));
            // Asks for the throwing component under a type it does not implement, which is
            // expected to fail with InversionOfControlException.
            Assert.Throws<InversionOfControlException>(() => CastleClassFactory.Instance.Resolve<IArgumentFormatter>("plainThrower"));
        }

        [Fact]
        public void ContainerIsKeptOnlyOnceEveryFileHasLoaded()
        {
            var broken = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Broken.config");
            // Unclosed XML, so building a container from this file fails.
            File.WriteAllText(broken, "<configuration><components>");
            CastleClassFactory.Instance.AddConfigFile(broken);
            try
            {
                Assert.Throws<InversionOfControlException>(() => CastleClassFactory.Instance.Resolve<IArgumentFormatter>());
                // The repeat checks that the first failure left no container behind for a later
                // resolve to use; it is expected to fail again.
                Assert.Throws<InversionOfControlException>(() => CastleClassFactory.Instance.Resolve<IArgumentFormatter>());
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start from a shut-down
                // factory.
                CastleClassFactory.Instance.Shutdown();
            }
        }

        [Fact]
        public void ConcurrentFirstResolvesShareOneContainer()
        {
            CastleClassFactory.Instance.Shutdown();
            CastleClassFactory.Instance.AddConfigFile("CoreCastle.config");
            // The barrier lets all four threads go together, so their first resolves race on a
            // factory that has no container yet.
            var start = new Barrier(4);
            var resolved = new IArgumentFormatter[4];
            var threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
                {
                    start.SignalAndWait();
                    // Each thread writes only its own slot, so the array needs no lock.
                    resolved[i] = CastleClassFactory.Instance.Resolve<IArgumentFormatter>();
                })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());

            // Distinct leaves a single element only if all four threads got the same instance.
            Assert.Single(resolved.Distinct());
        }

        [Fact]
        public void ExceptionInterceptorTurnsExceptionsIntoFaults()
        {
            var mapping = CastleClassFactory.Instance.Resolve<IThrower>("mappingThrower");
            var mapped = Assert.Throws<FaultException<MappedFault>>(() => mapping.Throw(new ArgumentException("bad argument")));
            // The fault's Reason carries the original exception's message.
            Assert.Equal("bad argument", mapped.Reason.ToString());
            Assert.Throws<FaultException<DefaultFault>>(() => mapping.Throw(new InvalidOperationException("other")));

            var original = new InvalidOperationException("plain");
            var wrapped = Assert.Throws<InvalidOperationException>(() => CastleClassFactory.Instance.Resolve<IThrower>("plainThrower").Throw(original));
            // The interceptor is expected to throw a new exception of the same type and message,
            // not rethrow the original object.
            Assert.NotSame(original, wrapped);
            Assert.Equal("plain", wrapped.Message);
        }

        [Fact]
        public void WrapExceptionKeepsTheTypeAndCanHideTheMessage()
        {
            // With true the message is replaced by "Internal Server Error" while the exception
            // type is kept.
            var hidden = CoreException.WrapException(new ArgumentException("secret"), true);
            Assert.IsType<ArgumentException>(hidden);
            Assert.Equal("Internal Server Error", hidden.Message);
            Assert.Equal("secret", CoreException.WrapException(new ArgumentException("secret"), false).Message);

            Assert.Equal(typeof(Exception), CoreException.WrapException(new NoMessageConstructorException(), false).GetType());
        }

        [Fact]
        public void ArgumentFormatterLogsTypesAndFirstElements()
        {
            // Each argument appears as " [argN(type)=value]"; the four-element array shows its
            // length in the type and only its first three elements, followed by "...".
            Assert.Equal(" [arg0(System.String)=x] [arg1(System.Int32[4])={ 1, 2, 3, ... }]",
                         new ArgumentFormatter().GetArgumentLogOutput(new object[] { "x", new[] { 1, 2, 3, 4 } }));
        }

        [Fact]
        public void RetryingDataRetrieverReturnsValidDataOrTheInvalidValue()
        {
            // GetData returns 1, 2, 3, …, so with validFrom 3 the third call gives the first valid
            // value, 3.
            var turnsValid = new CountingRetriever(validFrom: 3);
            Assert.Equal(3, turnsValid.RetrieveData());

            var neverValid = new CountingRetriever(validFrom: int.MaxValue);
            // Data never becomes valid, so the result is GetValueForInvalidData's -1 after six
            // calls to GetData.
            Assert.Equal(-1, neverValid.RetrieveData());
            Assert.Equal(6, neverValid.Calls);
        }

        private class CountingRetriever : RetryingDataRetrieverTemplate<int>
        {
            private readonly int _validFrom;

            public CountingRetriever(int validFrom) : base(null) { _validFrom = validFrom; }

            public int Calls { get; private set; }

            /// <summary>
            /// The nth call returns n, so Calls also records how many attempts the template made.
            /// </summary>
            public override int GetData() { return ++Calls; }

            public override bool IsDataValid(int data) { return data >= _validFrom; }

            public override int GetValueForInvalidData() { return -1; }
        }
    }
}
