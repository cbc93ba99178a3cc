using System;

namespace Autodesk.Social.DocumentDatabase
{
    /// <summary>
    /// Identifies one stored version of a document. Two values are equal only when both Id and
    /// Revision match with ordinal string comparison.
    /// </summary>
    public struct DocumentCreationInfo
    {
        public string Id { get; set; }
        public string Revision { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is DocumentCreationInfo))
            {
                return false;
            }
            return this.Equals((DocumentCreationInfo) obj);
        }

        public bool Equals(DocumentCreationInfo other)
        {
            return (this.Id == other.Id) && (this.Revision == other.Revision);
        }

        public static bool operator ==(DocumentCreationInfo doc1, DocumentCreationInfo doc2)
        {
            return doc1.Equals(doc2);
        }

        public static bool operator !=(DocumentCreationInfo doc1, DocumentCreationInfo doc2)
        {
            return !doc1.Equals(doc2);
        }
        
        // Calculates the hash code for the current id and revision.
        // For more information about hash codes, see the docs for the Object.GetHashCode method
        public override int GetHashCode()
        {
            // Built from the same two fields Equals compares, so equal values always give the same
            // hash.
            return (this.Id + "||" + this.Revision).GetHashCode();
        }
    }
}
