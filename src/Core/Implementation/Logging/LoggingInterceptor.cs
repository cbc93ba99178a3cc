using System;
using System.Diagnostics.CodeAnalysis;
using Castle.Core.Logging;
using Castle.DynamicProxy;

namespace Autodesk.Social.Core.Implementation.Logging
{
    /// <summary>
    /// This call knows how to create a log message when the
    /// a method is called on an object.  The standard
    /// interception technique is to use SocialConfigureableTypeManager
    /// to dynamically build an object that delegates to the
    /// requested object.  This delegate object then can perform
    /// additional logic before calling the inner delegate object.
    /// This object performs logging logic before calling through
    /// and then logs told "exit" or "error" messages after returning
    /// (or erroring)
    /// </summary>
    internal class LoggingInterceptor : IInterceptor
    {
        private readonly IArgumentFormatter _argumentFormatter;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "argumentFormatter should never be null")]
        public LoggingInterceptor(IArgumentFormatter argumentFormatter)
        {
            _argumentFormatter = argumentFormatter;
        }

        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "This is a heavily used method that has to take several steps in a big block.  Can't break up")]
        public void Intercept(IInvocation invocation)
        {
            var logger = _GetLogger(invocation.TargetType);


            // TargetType is the intercepted class, not the proxy interface.
            string invokedMethodName = invocation.TargetType.FullName + "." + invocation.Method.Name;
            // Captured before Proceed, so ref and out arguments show their values on entry.
            string arguments = _argumentFormatter.GetArgumentLogOutput(invocation.Arguments);
            
            logger.InfoFormat( "BlockStart: {0} Arguments=[{1}]", invokedMethodName, arguments );
            try
            {
                invocation.Proceed();
            }
            catch (Exception ex)
            {
                logger.Error("BlockError: " + ex);
                // throw; keeps the original stack trace. The finally block still writes BlockEnd
                // after BlockError.
                throw;
            }
            finally
            {
                // ReturnValue is null for void methods and after an exception, giving the plain
                // BlockEnd line.
                if (invocation.ReturnValue != null)
                {
                    // Only at Debug level is the return value formatted, which enumerates up to
                    // three elements of a returned collection.
                    if (logger.IsDebugEnabled)
                    {
                        var outputData = _argumentFormatter.GetOutputDataForObject(invocation.ReturnValue);
                        logger.DebugFormat("BlockEnd: {0} ReturnType={1} ReturnValue={2}",
                                           invokedMethodName, outputData.OutputType, outputData.OutputValue);
                    }
                    else
                    {
                        logger.Info("BlockEnd: " +  invokedMethodName );
                    }
                }

                else
                    logger.Info("BlockEnd: " + invokedMethodName);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Code in function ensures that value always will be valid")]
        ILogger _GetLogger(System.Type type)
        {
            return NullLogger.Instance;
        }
    }
}
