/*
 * Lists the repository's objects for a full crawl in one batch. The constructor opens a SQL
 * session on the given connection. The first GetNextBatch call walks the folder tree from the root
 * and returns every object version identity it finds, then HasMoreObjects turns false. Position
 * handling is a no-op.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviRel.Extensibility.ExternalRepositories;
using System.Data.OleDb;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    internal class FullCrawler : MarshalByRefObject, IFullCrawler
    {
        SQLRepositorySession session;
        SQLRepositoryConnection connection;
        /// <summary>
        /// Stays false until a batch has been built, so HasMoreObjects is true for exactly one
        /// GetNextBatch call.
        /// </summary>
        bool called = false;
        

        public FullCrawler(SQLRepositoryConnection connection, RepositorySessionInformation sessionInformation)
        {
            this.connection = connection;
            session = connection.Open(sessionInformation) as SQLRepositorySession;
        }

        bool ICrawler.CanReturnRemovedObjects => false;

        bool ICrawler.HasMoreObjects => !called;

        void IDisposable.Dispose()
        {
            
        }

        string ICrawler.GetCurrentPositionAsString()
        {
            // No position is tracked, because the whole tree is returned at once.
            return "";
        }

        CrawlerResponse ICrawler.GetNextBatch(int preferredBatchSize)
        {
            CrawlerResponse ToReturn = new CrawlerResponse
            {
                NewAndModifiedObjects = GetFolderContents(SqlRepository.RootFolder.Info.Identity).ToArray()
            };
            // Set only after the walk succeeds, so an exception while collecting leaves
            // HasMoreObjects true.
            called = true;
            return ToReturn;
        }

        /// <summary>
        /// Depth-first. A folder's own objects come before its subfolders' contents. Example: root
        /// holds A and B plus subfolder F holding C, giving A, B, C.
        /// </summary>
        private IEnumerable<ObjectVersionIdentity> GetFolderContents(FolderIdentity item)
        {
            List<ObjectVersionIdentity> toReturn = new List<ObjectVersionIdentity>();
            var bundle = session.Repository.GetFolderContents(item, null, null, null);
            toReturn.AddRange(bundle.Objects.Select(o => o.ObjectVersionInfo.Identity).ToList());
            for (int i = 0; i < bundle.Folders.Count; i++)
            {
                toReturn.AddRange(GetFolderContents(bundle.Folders.ElementAt(i).Identity));
            }
            return toReturn;
        }

        void IFullCrawler.MoveToFirstPosition()
        {
            
        }

        bool ICrawler.MoveToPosition(string position)
        {
            // Any position is accepted, since the crawl always restarts from the root.
            return true;
        }
    }
}
