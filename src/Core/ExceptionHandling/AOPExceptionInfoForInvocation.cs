/*
 * Collects the exception-handling attributes of type T that are declared directly on the invoked
 * target's class and on the target method. Each one goes to the subclass through AddAttribute,
 * with a flag saying which level it came from. Class attributes are added first, and method
 * attributes follow only when at least one exists.
 */
using Castle.DynamicProxy;
using System;
using System.Linq;

namespace Autodesk.Social.Core.ExceptionHandling
{
    internal abstract class AOPExceptionInfoForInvocation<T> where T : AOPExceptionHandlingAttribute
    {
        protected readonly IInvocation _invocation;

        protected abstract void MethodAttributesAvailable();
        protected abstract void AddAttribute(bool methodAttribute, T attribute);


        protected AOPExceptionInfoForInvocation(IInvocation invocation)
        {
            _invocation = invocation;
        }

        /// <summary>
        /// Must be called after construction, because the constructor only stores the invocation.
        /// MethodAttributesAvailable runs before any method attribute is added, so a subclass
        /// learns of them before receiving them.
        /// </summary>
        internal void Initialize()
        {
            var classAttributes = _invocation.TargetType.GetCustomAttributes(typeof(T), false);

            _InitializeFromAttributeList(false, classAttributes);


            var methodAttributes = _invocation.MethodInvocationTarget.GetCustomAttributes(typeof(T), false);

            if ((methodAttributes != null) && (methodAttributes.Count() > 0))
            {
                MethodAttributesAvailable();
                _InitializeFromAttributeList(true, methodAttributes);
            }
        }

        private void _InitializeFromAttributeList(bool methodAttribute, object[] attributes)
        {
            if (attributes != null)
            {
                foreach (T request in attributes.Cast<T>())
                {
                    AddAttribute(methodAttribute, request);
                }
            }
        }
    }
}
