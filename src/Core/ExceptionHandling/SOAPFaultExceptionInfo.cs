/*
 * Collects the fault settings that SoapFaultExceptionHandlingAttribute instances declare for one
 * intercepted invocation. It keeps a map from exception type to fault type, the same exception
 * types as a set for membership tests, and one default fault type. The tables start empty and are
 * filled only through AddAttribute.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;

namespace Autodesk.Social.Core.ExceptionHandling
{
    /// <summary>
    /// the class holds information about the exceptions to conver to faults and the converted types
    /// </summary>
    internal class SOAPFaultExceptionInfo : AOPExceptionInfoForInvocation<SoapFaultExceptionHandlingAttribute>
    {
        public SOAPFaultExceptionInfo(IInvocation invocation)
            : base(invocation)
        {
            ExceptionToFaultConversions = new Dictionary<Type, Type>();
            DefaultFault                = null;
            ConvertedExceptions         = new HashSet<Type>();
        }

        public IDictionary<Type, Type> ExceptionToFaultConversions
        {
            get;
            private set;
        }

        public Type DefaultFault
        {
            get;
            private set;
        }

        public HashSet<Type> ConvertedExceptions
        {
            get;
            private set;
        }

        protected override void MethodAttributesAvailable()
        {
            // not needed
        }

        protected override void AddAttribute( bool methodAttribute, SoapFaultExceptionHandlingAttribute attribute )
        {
            if ( attribute.DefaultFault != null )
            {
                // A later attribute with a default fault replaces any earlier one, so the last
                // added wins.
                DefaultFault = attribute.DefaultFault;
            }
            // A pairing is stored only when both types are set. A repeated exception type
            // overwrites its fault, while the set ignores the duplicate.
            if ( ( attribute.Exception != null ) && ( attribute.Fault != null ) )
            {
                ExceptionToFaultConversions[attribute.Exception] = attribute.Fault;
                ConvertedExceptions.Add(attribute.Exception);
            }
        }
    }
}
