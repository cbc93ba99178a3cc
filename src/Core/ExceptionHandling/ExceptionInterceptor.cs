using System;
using Castle.Core;
using Castle.Core.Logging;
using Castle.DynamicProxy;
using Autodesk.Social.Core.InversionOfControl;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.Social.Core.ExceptionHandling
{
    /// <summary>
    /// Used for the middle tier to handle exceptions thrown by all services
    /// that use the InversionOfControl system.  We only want non-technical people
    /// to see error messages.  Takes exceptions and handles them based on the
    /// ExceptionHandlingAttributes used on the classes or methods.
    /// </summary>
    public class ExceptionInterceptor : IInterceptor
    {
        /// <summary>
        /// Passed to every ConvertException call. When true, the attributes may replace messages
        /// with generic text.
        /// </summary>
        private bool _removeDetails;

        /// <summary>
        /// Creates a ExceptionInterceptor instance and sets the removeDetails flag
        /// based on whether the caller wants to remove details or not.
        /// </summary>
        /// <param name="removeDetails">True to remove details, false to leave them</param>
        public ExceptionInterceptor(bool removeDetails = false)
        {
            _removeDetails = removeDetails;
        }

        /// <summary>
        /// Call back method when an invocation is made with the proxy.
        /// </summary>
        /// <param name="invocation"></param>
        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (Exception ex)
            {
                // Null means neither the class nor the method carries an attribute, and the
                // original exception is rethrown unchanged.
                var convertedException = _ConvertExceptionBasedOnTargetsAOPExceptionAttributes(invocation, ex, _removeDetails);

                if (convertedException != null)
                {
                    // Throwing a new exception starts its stack trace here.
                    throw convertedException;
                }

                throw;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA2204:Literals should be spelled correctly", MessageId = "AOP")]
        private static Exception _ConvertExceptionBasedOnTargetsAOPExceptionAttributes(IInvocation invocation, Exception originalException, bool removeDetails)
        {
            // Check class level attributes
            var classLevelAttributes = (AOPExceptionHandlingAttribute[])invocation.TargetType.GetCustomAttributes(
                                                    typeof (AOPExceptionHandlingAttribute), false);

            // A class attribute takes precedence over any method attribute. Only the first one
            // returned is used, and the order GetCustomAttributes returns is not specified.
            if (classLevelAttributes != null && classLevelAttributes.Count() > 0)
            {
                return classLevelAttributes[0].ConvertException(invocation, originalException, removeDetails);
            }

            // No class attributes, so check method attributes
            var methodLevelAttributes = (AOPExceptionHandlingAttribute[])invocation.MethodInvocationTarget.GetCustomAttributes(
                                                                typeof(AOPExceptionHandlingAttribute), false);

            // MethodInvocationTarget is the target class's method, so attributes placed only on an
            // interface method are not found.
            if (methodLevelAttributes != null && methodLevelAttributes.Count() > 0)
            {
                return methodLevelAttributes[0].ConvertException(invocation, originalException, removeDetails);
            }

            return null;
        }
    }
}
