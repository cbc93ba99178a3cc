using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Autodesk.Social.Core.Implementation.Logging
{
    /// <summary>
    /// Logging class is used to get the argument value for the logging in action interceptor.
    /// </summary>
    public class ArgumentFormatter: IArgumentFormatter
    {
        /// <summary>
        /// Maximum number of collection elements printed for one argument or return value.
        /// </summary>
        private const int _MAX_ELEMENTS_TO_LOG = 3;

        /// <summary>
        /// Arguments Get the Argument Log output.
        /// </summary>
        /// <param name="arguments">collections of arguments to log</param>
        /// <returns>return string of parameter names and values</returns>
        public string GetArgumentLogOutput(object[] arguments)
        {
            var allArguments = new StringBuilder();
            // A null or empty array gives an empty string. For example, ("x", new[]{1,2,3,4})
            // gives " [arg0(System.String)=x] [arg1(System.Int32[4])={ 1, 2, 3, ... }]".
            if ((arguments != null) && (arguments.Length > 0))
            {
                for (int i = 0; i < arguments.Length; i++)
                {
                    if (arguments[i] == null)
                    {
                        allArguments.AppendFormat(" [arg{0}=null]", i);
                        continue;
                    }

                    _AppendArgumentValueToOutput(allArguments, arguments, i);
                }
            }

            return allArguments.ToString();
        }

        /// <summary>
        /// The GetLogOutput method is used to get the logging output for the passed in object.
        /// </summary>
        /// <param name="argument"></param>
        /// <returns></returns>
        public OutputData GetOutputDataForObject(object argument)
        {
            if(argument == null)
                return new OutputData{ OutputType="<null>",OutputValue = "<null>"};

            var outputData = new OutputData();

            Type argType = argument.GetType();
            var collection = argument as IEnumerable;
            // Strings are IEnumerable of char but are logged as whole values.
            if ((!(argument is string)) && (collection != null))
            {
                int nbElemsInCollection;
                // Enumerating a lazy sequence here runs it. For enumerables that are neither
                // arrays nor ICollection, count stays at 3.
                outputData.OutputType = _GetEnumerableArgType(argType, argument, out nbElemsInCollection);
                outputData.OutputValue = _GetEnumerableArgumentValues(collection, nbElemsInCollection);
            }
            else
            {
                outputData.OutputValue = _GetValue(argument);
                outputData.OutputType = argType.ToString();
            }

            return outputData;
        }

        private void _AppendArgumentValueToOutput(StringBuilder argumentOutput, object[] arguments, int argNum)
        {
            object arg = arguments[argNum];
            var outputData = GetOutputDataForObject(arg);
            argumentOutput.AppendFormat(" [arg{0}({1})={2}]", argNum, outputData.OutputType, outputData.OutputValue);
        }

        private static string _GetEnumerableArgType(Type enumerableType, object value, out int count)
        {/* 
              Return array of single dimension as elementName[] with length count.
              Return array of multiple dimension as elementName[rank=#ofdim]).
              Return collection as collectionName[nbElems].
              Return enumerable as enumerableName[].
          */

            count = _MAX_ELEMENTS_TO_LOG;
            string ret;
            if (enumerableType.IsArray)
            {
                int rank = enumerableType.GetArrayRank();
                Type elementType = enumerableType.GetElementType();
                if (rank == 1)
                {
                    var arr = (Array)value;
                    count = arr.Length;
                    ret = string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", elementType.ToString(), count);
                }
                else
                {
                    // For multi-dimensional arrays count stays at 3, and elements are printed in
                    // row-major order.
                    ret = string.Format(CultureInfo.InvariantCulture, "{0}[rank={1}]", elementType, rank);
                }
            }
            else
            {
                var collection = value as ICollection;
                if (collection != null)
                {
                    count = collection.Count;
                    ret = string.Format(CultureInfo.InvariantCulture, "{0}[nbElems={1}]", enumerableType.ToString(), count);
                }
                else
                {
                    ret = enumerableType.ToString();
                }
            }
            return ret;
        }
        
        private static string _GetEnumerableArgumentValues(IEnumerable enumerable, int nbElemsInCollection)
        {
            var valuesOutput = new StringBuilder();
            valuesOutput.Append("{ ");
            int i = 0;
            foreach (object item in enumerable)
            {
                if (i == _MAX_ELEMENTS_TO_LOG)
                {
                    // "..." is added when an element beyond the limit is left out.
                    valuesOutput.Append(", ...");
                    break;
                }
                // The separator is written only before a following element, so it does not rely
                // on nbElemsInCollection matching the real count.
                if (i > 0)
                {
                    valuesOutput.Append(", ");
                }
                valuesOutput.Append(_GetValue(item));
                i++;
            }
            valuesOutput.Append(" }");
            return valuesOutput.ToString();
        }

        private static string _GetValue(object item)
        {
            if (item == null)
            {
                return "<null>";
            }

            if (item is DateTime)
            {
                // Shows only the date, in the current culture; the time of day is dropped.
                return ((DateTime)item).ToShortDateString();
            }

            // Non-generic dictionaries enumerate as DictionaryEntry and print as key=value.
            // Generic dictionaries fall through to KeyValuePair.ToString, "[key, value]".
            if (item is DictionaryEntry)
            {
                var de = (DictionaryEntry)item;
                return string.Format(CultureInfo.InvariantCulture, "{0}={1}", de.Key, de.Value);
            }

            return item.ToString();
        }
    
    }

    /// <summary>
    /// Type text and value text for one logged object.
    /// </summary>
    public struct OutputData
    {
        public string OutputValue { get; set; }
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type", Justification = "Type is unique for this use.")]
        public string OutputType { get; set; }
    }
}
