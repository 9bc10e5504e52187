/*
 * A serializable subclass of CrawlerInstanceDisplayData, marked obsolete, whose one addition is a
 * constructor that sets ten inherited display properties from its arguments in a single call.
 */
using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// This class contains information about crawler instance display data.
    /// </summary>
    [Obsolete("The crawler display data is not supported.")]
    [Serializable]
    public class HostCrawlerInstanceDisplayData : CrawlerInstanceDisplayData
    {
        /// <summary>
        /// Copies each argument into the inherited property of the same name without validation, so
        /// null references and null timestamps pass through unchanged.
        /// </summary>
        public HostCrawlerInstanceDisplayData(
           CrawlerInstanceId crawlerInstanceId,
           CrawlingAlgorithm currentCrawlingAlgorithm,
           DateTime? crawlingStartedUtc,
           DateTime? crawlingCompletedUtc,
           FullCrawlerDisplayData fullCrawlerDisplayData,
           DeltaCrawlerDisplayData deltaCrawlerDisplayData,
           CrawlerInstanceDisplayDataCalculationStatus calculationStatus,
           DateTime? lastCalculatedUtc,
           DateTime? lastUpdatedUtc,
           string statusLine)
        {
            CrawlerInstanceId = crawlerInstanceId;
            CurrentCrawlingAlgorithm = currentCrawlingAlgorithm;
            // The four nullable timestamps are stored as given; nothing here converts them to UTC
            // or checks their DateTime.Kind.
            CrawlingStartedUtc = crawlingStartedUtc;
            CrawlingCompletedUtc = crawlingCompletedUtc;
            FullCrawlerDisplayData = fullCrawlerDisplayData;
            DeltaCrawlerDisplayData = deltaCrawlerDisplayData;
            CalculationStatus = calculationStatus;
            LastCalculatedUtc = lastCalculatedUtc;
            LastUpdatedUtc = lastUpdatedUtc;
            StatusLine = statusLine;
        }
    }
}
