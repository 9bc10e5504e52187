/*
 * Meets the delta crawler contract without crawling anything. The session information passed to
 * the constructor is stored but never read. Any host that tries to crawl incrementally, or even
 * queries the crawler's properties, gets NotSupportedException.
 */
using CyviRel.Extensibility.ExternalRepositories;
using System;

namespace UpdatedConnector
{
    /// <summary>
    /// Incremental crawling is not supported, so every member throws NotSupportedException,
    /// except Dispose, which has nothing to release.
    /// </summary>
    class DeltaCrawler : MarshalByRefObject, IDeltaCrawler
    {

        RepositorySessionInformation sessionInformation;

        public DeltaCrawler(RepositorySessionInformation sessionInformation)
        {
            this.sessionInformation = sessionInformation;
        }

        /// <summary>
        /// These property getters throw as well, so a caller cannot probe capabilities first
        /// without catching the exception.
        /// </summary>
        bool ICrawler.CanReturnRemovedObjects => throw new NotSupportedException();

        bool ICrawler.HasMoreObjects => throw new NotSupportedException();

        void IDisposable.Dispose()
        {
        }

        string ICrawler.GetCurrentPositionAsString()
        {
            throw new NotSupportedException();
        }

        CrawlerResponse ICrawler.GetNextBatch(int preferredBatchSize)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Because this throws, a delta crawl cannot even be positioned before it starts.
        /// </summary>
        void IDeltaCrawler.MoveToLatestPosition()
        {
            throw new NotSupportedException();
        }

        bool ICrawler.MoveToPosition(string position)
        {
            throw new NotSupportedException();
        }
    }
}
