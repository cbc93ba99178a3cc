/*
 * Carries the type field name and value plus the field values of a join's primary query; the
 * constructor copies queryValues, so later changes to the caller's map are not seen, and a null
 * map throws.
 */
using System.Collections.Generic;

namespace Autodesk.Social.DocumentDatabase
{
    public class PrimaryQueryInfoForJoin
    {
        public PrimaryQueryInfoForJoin(string typeFieldName, string typeFieldValue,
                                       IDictionary<string, object> queryValues)
        {
            TypeFieldName = typeFieldName;
            TypeFieldValue = typeFieldValue;
            QueryValues = new Dictionary<string, object>(queryValues);
        }

        public string TypeFieldName { get; private set; }

        public string TypeFieldValue { get; private set; }

        public IDictionary<string, object> QueryValues { get; private set; }
    }
}
