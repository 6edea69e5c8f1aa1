// Part of the stand-in for the TaxCollectData SDK (written for this project, not the vendor's code).
namespace TaxCollectData.Library.Properties
{
    /// <summary>The client's settings: the fiscal memory id (شناسه یکتا) it sends for.</summary>
    public class TaxProperties
    {
        public TaxProperties(string memoryId)
        {
            MemoryId = memoryId;
        }

        public string MemoryId { get; }
    }
}
