/*
 * Holds one document's id, empty by default, and its field map; assigning Fields stores a copy of
 * the given dictionary, while reading Fields returns the stored map itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.Social.DocumentDatabase
{
    public class BulkAddInfo
    {
        public BulkAddInfo()
        {
            Id = "";
        }
        private IDictionary<String, Object> _fields = new Dictionary<String, Object>();

        public String Id { get; set; }
        public IDictionary<String, Object> Fields { get { return _fields; } set { _fields = new Dictionary<String, Object>(value); }}
    }
}
