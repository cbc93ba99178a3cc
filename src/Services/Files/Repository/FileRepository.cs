using System.Collections.Generic;
using System.Linq;
using Autodesk.Social.DocumentDatabase;
using Autodesk.Social.DocumentDatabase.RepositoryImplementation;

namespace Autodesk.Social.Services.Files.Repository
{
	/// <summary>
	/// Stores File objects as documents, each tagged with a type field so type-filtered queries can
	/// find them.
	/// </summary>
	internal class FileRepository : RepositoryBase, IFileRepository
	{
		public FileRepository(
			IDocumentDatabaseFactory databaseFactory,
			IDatabaseSettings settings,
			IQueryFactory queryFactory ) : base( databaseFactory, settings, queryFactory )
		{
		}


		public void CreateFile( File file ) {
			var fields = new Dictionary< string, object > {
				{ TypeFieldName, typeof(File).ToString() }
			};

			// Attributes become top-level document fields. Dictionary.Add throws if an attribute
			// is named like the type field.
			if( file.Attributes != null ) {
				foreach( var attribute in file.Attributes ) {
					fields.Add( attribute.Key, attribute.Value );
				}
			}

			var docInfo = GetDatabase().CreateDocument( file, fields );
			// Id and revision come from the database, and DeleteFile needs both.
			file.SetIdFromDocumentCreation( docInfo.Id, docInfo.Revision );
		}


		/// <summary>
		/// Re-creates the document under its existing Id, with its type field and custom attributes.
		/// </summary>
		public void RestoreFile(File file) {
			var fields = new Dictionary< string, object >( file.Attributes ) { [ TypeFieldName ] = typeof(File).ToString() };
			GetDatabase().CreateDocumentWithId(
				file.Id /* No due diligence needed. The caller is responsible */,
                file, fields
			);
        }


		public void UpdateFile( File file ) { UpdateObjectInDatabase(file, file.Attributes); }


		/// <summary>
		/// Fails with false if the stored revision has changed since this File was read.
		/// </summary>
		public bool DeleteFile( File file ) { return _DeleteObjectByIdAndRevision(file.Id, file.Revision); }


		public File GetFileById( string id ) { return GetObjectByDocId< File >( id ).FirstOrDefault(); }


		public IEnumerable< File > GetFilesByAttributes( string applicationId, string scopingId, IEnumerable< KeyValuePair< string, object > > attributeValues, PagingAndSortingInfo pagingAndSortingInfo ) {
			var fields = new Dictionary< string, object >();
			foreach(var attribute in attributeValues) {
				fields.Add( attribute.Key, attribute.Value );
			}
			// Set after the caller's attributes, so it overrides any ApplicationId passed among
			// them. ScopingId filters only when it is non-empty, and otherwise matches all scopes.
			fields[ File.FieldName_ApplicationId ] = applicationId;
			if( !string.IsNullOrEmpty( scopingId ) ) {
				fields[ File.FieldName_ScopingId ] = scopingId;
			}
			var query = QueryFactory.CreateMultipleFieldQuery( fields );
			return ExecuteQuery< File >( query, pagingAndSortingInfo );
		}


		public IEnumerable< File > FilesByUploadStatus( UploadStatus status ) {
			var fields = new Dictionary< string, object > {
				{ TypeFieldName, typeof(File).ToString() },
				{ File.FieldName_UploadStatus, status }
			};

			var query = QueryFactory.CreateMultipleFieldQuery( fields );
			return ExecuteQuery< File >( query, null );
		}


		// Implementation. ------------------------------------------------
		/// <summary>
		///     Returns true if delete succeeds.
		///     Returns false if no document matched or the revisions didn't match (the document has been updated meanwhile).
		///     Throws an exception if something else goes wrong.
		///     Deletes the object. This can only delete a single existing entry and no others.
		/// </summary>
		private bool _DeleteObjectByIdAndRevision( string id, string revision ) {
			var deleteQuery = QueryFactory.CreateByDocumentIdAndRevisionQuery( id, revision );
			var docs = deleteQuery.Execute( GetDatabase(), null );
			// A single id and revision should match at most one document, so more than one is
			// treated as an error and nothing is deleted.
			if( docs.Count() > 1 ) {
				throw new FilesException( "Multiple documents matched the same docId and revision" );
			}
			if( docs.Count() == 0 ) {
				return false;
			}
			try {
				docs.First().Delete();
			} catch( BadRevisionException ) {
				return false;
			}
			return true;
		}
	}
}
