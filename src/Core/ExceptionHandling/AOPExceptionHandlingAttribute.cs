using System;
using Castle.DynamicProxy;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.Core.ExceptionHandling
{
    /// <summary>
    /// Base class for creating AOP exception handling attributes
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public abstract class AOPExceptionHandlingAttribute : Attribute
    {
        /// <summary>
        /// Converts exceptions that occur during method calls into exceptions the external world understands
        /// </summary>
        /// <param name="invocation">Method being invoked</param>
        /// <param name="originalException">Original exception</param>
        /// <param name="removeDetails">If true removes the details of the exception</param>
        /// <returns>Exception to throw</returns>
        public abstract Exception ConvertException(IInvocation invocation, Exception originalException, bool removeDetails);

        /// <summary>
        /// Only strict subclasses pass, because IsSubclassOf rejects typeof(Exception) itself.
        /// errorString is a format string whose {0} receives the type.
        /// </summary>
        internal static void ValidateExceptionType(Type type, string errorString)
        {
            if (!(type.IsSubclassOf(typeof(Exception))))
            {
                string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, errorString, type);
                throw new InvalidOperationException(msg);
            }
        }

    }
}
