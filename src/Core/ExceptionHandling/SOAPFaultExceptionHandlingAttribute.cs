/*
 * Turns exceptions from an intercepted call into WCF FaultException<T> objects. ConvertException
 * does not read this instance's own properties. It builds a SOAPFaultExceptionInfo for the
 * invocation, which gathers the pairings and default fault declared by the attribute instances. It
 * tries an exact exception-type mapping first, then the default fault, and finally
 * CoreException.WrapException. The fault detail and the generic fault exception are both built by
 * reflection.
 */
namespace Autodesk.Social.Core.ExceptionHandling
{
    using System;
    using System.ServiceModel;
    using Castle.DynamicProxy;

    /// <summary>
    /// Several instances may sit on one target, each contributing one pairing or a default.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, Inherited = false,
        AllowMultiple = true )]
    public sealed class SoapFaultExceptionHandlingAttribute : AOPExceptionHandlingAttribute
    {
        private Type _exception;

        public Type DefaultFault { get; set; }

        public Type Exception
        {
            get { return ( _exception ); }
            // Validation runs before assignment, so if ValidateExceptionType throws, the field
            // keeps its previous value.
            set
            {
                ValidateExceptionType( value, "Exception type ({0}) specified for OriginalException of SoapFaultExceptionHandlingAttribute must inherit from System.Exception" );
                _exception = value;
            }
        }

        public Type Fault { get; set; }

        public override Exception ConvertException( IInvocation invocation, Exception originalException, bool removeDetails )
        {
            var originalExceptionType = originalException.GetType();
            // If the exception type's full name contains "Rhino.Mocks", null is returned before
            // any attribute lookup.
            if (originalExceptionType.FullName.IndexOf( "Rhino.Mocks" ) >= 0)
            {
                return ( null );
            }
            var soapFaultExceptionInfo = new SOAPFaultExceptionInfo( invocation );
            soapFaultExceptionInfo.Initialize();

            Exception convertedException;
            // The match is on the exact runtime type. If ArgumentException is mapped and an
            // ArgumentNullException is thrown, the set misses and the default fault is used.
            if (soapFaultExceptionInfo.ConvertedExceptions.Contains( originalExceptionType ))
            {
                convertedException = _ConvertException( originalException,
                                                             soapFaultExceptionInfo.ExceptionToFaultConversions[originalExceptionType],
                                                             removeDetails );
                if ( convertedException!=null )
                {
                    return (convertedException);
                }
            }
            convertedException = _ConvertException( originalException, soapFaultExceptionInfo.DefaultFault, removeDetails );
            // With no default fault either, the original exception goes to
            // CoreException.WrapException with the same removeDetails flag.
            return convertedException == null ? CoreException.WrapException( originalException, removeDetails ) : convertedException;
        }

        private static Exception _ConvertException( Exception exception, Type faultType, bool removeDetails )
        {
            if ( faultType == null )
            {
                return ( null );
            }

            var fault = _ConstructFault( faultType );

            // With removeDetails set, the caller sees Constants.InternalSvrErrMsg instead of the
            // original message.
            var reason = new FaultReason( removeDetails ? Constants.InternalSvrErrMsg : exception.Message );

            return ( _ConstructFaultException( faultType, fault, reason ) );
        }

        private static Exception _ConstructFaultException( Type faultType, object fault, FaultReason reason )
        {
            // Closes FaultException<> over a fault type known only at run time and uses its
            // (detail, FaultReason) constructor.
            var constructedFaultExceptionType = typeof( FaultException<> ).MakeGenericType( new[] {faultType} );
            var constructor =
                constructedFaultExceptionType.GetConstructor( new[]
                                                               {
                                                                   faultType,
                                                                   typeof( FaultReason )
                                                               } );
            return ( (Exception) constructor.Invoke( new[] {fault, reason} ) );
        }

        private static object _ConstructFault( Type faultType )
        {
            // Only a public parameterless constructor is sought; without one, the detail passed on
            // is null.
            var constructor = faultType.GetConstructor( new Type[0] );
            return ( constructor == null ? null : constructor.Invoke( new object[0] ) );
        }
    }
}
