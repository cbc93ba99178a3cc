/*
 * Exercises the file repository and the document-database paging helper against components
 * resolved from the shared CastleClassFactory. Each test resolves what it needs from that factory
 * after the constructor has built a FilesService. One test reads the same file twice and checks
 * that the out-of-date copy cannot be written, both through the repository and on raw documents.
 * Another checks that delete followed by restore keeps the file findable. A third drives the base
 * repository's paging routine through a small nested subclass.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Social.Core.InversionOfControl;
using Autodesk.Social.DocumentDatabase;
using Autodesk.Social.DocumentDatabase.RepositoryImplementation;
using Autodesk.Social.Files.Services;
using Autodesk.Social.Services.Files.Repository;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The repository rules under the service, on the components that its Castle files build.
    /// </summary>
    public class RepositoryTests
    {
        /// <summary>
        /// Runs before every test; the service instance is discarded, and the tests afterwards
        /// resolve their components from CastleClassFactory.Instance.
        /// </summary>
        public RepositoryTests()
        {
            new FilesService();
        }

        [Fact]
        public void StaleWritesAreRefused()
        {
            var repository = CastleClassFactory.Instance.Resolve<IFileRepository>();
            var file = new File { ApplicationId = "stale" };
            repository.CreateFile(file);
            // Two separate reads give two copies with the same starting revision, so updating one
            // leaves the other stale.
            var first = repository.GetFileById(file.Id);
            var second = repository.GetFileById(file.Id);

            first.Size = 5;
            repository.UpdateFile(first);

            // The stale copy's delete is expected to return false rather than throw, and the
            // stored size must still be the 5 written through the fresh copy.
            Assert.False(repository.DeleteFile(second));
            Assert.Equal(5, repository.GetFileById(file.Id).Size);

            var database = Database("files-tests");
            var query = CastleClassFactory.Instance.Resolve<IQueryFactory>().CreateByDocumentIdAndRevisionQuery(first.Id, first.Revision);
            // Running the query twice yields two independent document objects at the same
            // revision; revising the first makes every write through the second raise
            // BadRevisionException.
            var documents = new[] { query.Execute(database, null).Single(), query.Execute(database, null).Single() };
            documents[0].ReviseDocument(first, null);
            Assert.Throws<BadRevisionException>(() => documents[1].Delete());
            Assert.Throws<BadRevisionException>(() => documents[1].ReviseDocument(first, null));
        }

        [Fact]
        public void RestoredFileKeepsItsTypeAndAttributes()
        {
            var repository = CastleClassFactory.Instance.Resolve<IFileRepository>();
            var file = new File { ApplicationId = "restore", Attributes = { { "colour", "red" } } };
            repository.CreateFile(file);
            var deleted = repository.GetFileById(file.Id);
            Assert.True(repository.DeleteFile(deleted));

            // Restoring from the copy read before deletion must bring back both the attributes and
            // the upload status it held.
            repository.RestoreFile(deleted);

            var red = new Dictionary<string, object> { { "colour", "red" } };
            Assert.Equal(file.Id, repository.GetFilesByAttributes("restore", null, red, null).Single().Id);
            Assert.Contains(repository.FilesByUploadStatus(deleted.UploadStatus), f => f.Id == file.Id);
        }

        [Fact]
        public void PagingSortsThenSkipsThenTakes()
        {
            var database = Database("paging");
            // Seeds only an empty database, so repeated runs against a persisted database don't
            // duplicate the five values.
            if (!database.Documents.Any())
            {
                foreach (var n in new[] { 4, 1, 5, 2, 3 })
                {
                    database.CreateDocument(new { n }, null);
                }
            }

            var ascending = new PagingAndSortingInfo { SortField = "n", StartIndex = 1, ItemsPerPage = 3 };
            // Sorting gives 1,2,3,4,5; StartIndex 1 skips the 1 and ItemsPerPage 3 takes 2,3,4.
            // The stored numbers come back as long.
            Assert.Equal(new object[] { 2L, 3L, 4L }, PagingRepository.Apply(ascending, database.Documents));

            var descending = new PagingAndSortingInfo { SortField = "n", SortOrder = SortOrder.Descending, StartIndex = -1 };
            // A negative StartIndex with no page size is expected to return all five values,
            // largest first.
            Assert.Equal(new object[] { 5L, 4L, 3L, 2L, 1L }, PagingRepository.Apply(descending, database.Documents));

            Assert.Empty(PagingRepository.Apply(new PagingAndSortingInfo { ItemsPerPage = 0 }, database.Documents));
        }

        private static IDocumentDatabase Database(string name)
        {
            var server = CastleClassFactory.Instance.Resolve<IDocumentDatabaseFactory>().GetServer("");
            server.CreateDatabase(name);
            return server.Databases.WithName(name).First();
        }

        private class PagingRepository : RepositoryBase
        {
            /// <summary>
            /// Exists only to satisfy the base constructor; the class is never instantiated, and
            /// its static Apply reaches the inherited paging routine.
            /// </summary>
            private PagingRepository() : base(null, null, null) { }

            public static IEnumerable<object> Apply(PagingAndSortingInfo paging, IEnumerable<IDocument> documents)
            {
                return ApplyPagingAndSortingToDocumentList(paging, documents).Select(d => d.Fields["n"]);
            }
        }
    }
}
