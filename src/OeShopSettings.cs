/*
 * Holds one shop's display settings as a MongoDB document, one per OeShopId as looked up by the
 * collection class.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace OeShopSettings.Business
{
    public class OeShopSettings
    {
        /// <summary>
        /// The driver fills a null or empty Id with a new ObjectId string on insert.
        /// </summary>
        [BsonId(IdGenerator = typeof(StringObjectIdGenerator))]
        public string Id { get; set; }
        public int OeShopId { get; set; }
        public string[] IncludeCarBrands { get; set; }
        public bool ShowOnlyCurrentCarModelSeries { get; set; }
        public string VehicleType { get; set; }
        public string RimButtonImageFileId { get; set; }
        public string StartImageFileId { get; set; }
        public string FrontPageLargeImageId { get; set; }
        public string ShopFooter { get; set; }
    }
}
