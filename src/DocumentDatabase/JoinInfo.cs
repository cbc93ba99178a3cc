using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.DocumentDatabase
{
    /// <summary>
    /// Immutable description of how secondary documents of one type are matched to primary results.
    /// The constructor stores the three strings as given, with no null or empty checks.
    /// </summary>
    public class JoinInfo
    {
        public JoinInfo(string typeValue, string fieldName, string mappedFieldName)
        {
            TypeValue = typeValue;
            FieldName = fieldName;
            MappedFieldName = mappedFieldName;
        }

        /// <summary>
        /// The name of the field on the second type of object that should override the default _id field.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "A database field name is not a URI")]
        public string FieldName { get; private set; }

        /// <summary>
        /// The value of the (passed in) field (typically "type") that specifies the type of the destination documents.
        /// Usually contains something like "Autodesk.Revit.RevitServer.Foo.Bar, Autodesk.Revit.RevitServer.Model".
        /// </summary>
        public string TypeValue { get; private set; }

        /// <summary>
        /// The value of the specified field on found primary objects that is used to find
        /// secondary objects. Typically "_id".
        /// </summary>
        public string MappedFieldName { get; private set; }
    }
}
