/*
 * Represents a stored file record whose standard fields live in typed properties, while any other
 * document field counts as a custom attribute. SaveDocument copies every field of the given
 * document whose name is not in the standard set into Attributes. SetIdFromDocumentCreation then
 * records the database id and revision. The constructor gives every property a default first, so
 * Attributes starts as an empty dictionary rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Social.DocumentDatabase;
using Autodesk.Social.DocumentDatabase.RepositoryImplementation;
using Newtonsoft.Json;

namespace Autodesk.Social.Services.Files.Repository
{
	public class File : ISaveDocumentDuringObjectCreation, IIdAndRevisionGetterAndSetter
	{
		//
		// Standard fields that we store in the attributes dictionary.
		//
		public const string FieldName_Size = "Size";
		public const string FieldName_CreationTime = "CreationTime";
		public const string FieldName_UploadStatus = "UploadStatus";
		public const string FieldName_BytesUploaded = "BytesUploaded";
		public const string FieldName_LastUploadTime = "LastUploadTime";
		public const string FieldName_ApplicationId = "ApplicationId";
		public const string FieldName_ScopingId = "ScopingId";
		public const string FieldName_CallbackUrl = "AsynchronousUploadFinishCallbackUrl";
		/// <summary>
		/// SaveDocument skips the keys listed here, so a new standard field that is missing from
		/// this set would be copied into Attributes as if it were custom.
		/// </summary>
		private static readonly HashSet< string > _standardFieldNames = new HashSet< string >( new [] {
			FieldName_Size,
			FieldName_CreationTime,
			FieldName_UploadStatus,
			FieldName_BytesUploaded,
			FieldName_LastUploadTime,
			FieldName_ApplicationId,
			FieldName_ScopingId,
			FieldName_CallbackUrl
		} );
		public static IEnumerable< string > StandardFieldNames { get { return _standardFieldNames; } }
		
		
		
		public File() { _InitFields(); }

		//
		// Standard fields that we store in the attributes dictionary.
		//
		public long Size { get; set; }


		public DateTime CreationTime { get; set; }


		public UploadStatus UploadStatus { get; set; }


		public long BytesUploaded { get; set; }


		public DateTime LastUploadTime { get; set; }


		public string ApplicationId { get; set; }


		public string ScopingId { get; set; }


		public string AsynchronousUploadFinishCallbackUrl { get; set; }


		/// <summary>
		/// Kept out of JSON serialization because the repository passes these entries to the
		/// database as separate document fields.
		/// </summary>
		[ JsonIgnore ]
		public IDictionary< string, object > Attributes { get; set; }


		[ JsonIgnore ] public string Id { get; private set; }


		/// <summary>
		/// Id and Revision can only be set through SetIdFromDocumentCreation, because their setters
		/// are private.
		/// </summary>
		[ JsonIgnore ] public string Revision { get; private set; }
		
		
		
		public void SaveDocument( IDocument doc ) {
			var customAttributes =
				doc.Fields.Where( f =>
					!StandardFieldNames.Contains( f.Key ) );
			foreach( var attribute in customAttributes ) {
				// Dictionary.Add throws when the key is already present, so a document field whose
				// name is already in Attributes makes this call fail.
				Attributes.Add( attribute );
			}
		}


		public void SetIdFromDocumentCreation( string id, string revision ) {
			Id = id;
			Revision = revision;
		}
		
		
		// Implementation. ---------------------------------------------
		private void _InitFields() {
			Attributes = new Dictionary< string, object >();
			Size = 0;
			BytesUploaded = 0;
			// Both times start at DateTime.MinValue, and the string properties start empty, never
			// null.
			CreationTime = DateTime.MinValue;
			LastUploadTime = DateTime.MinValue;
			UploadStatus = UploadStatus.Unknown;
			ApplicationId = "";
			ScopingId = "";
			AsynchronousUploadFinishCallbackUrl = "";
		}
	}
}
