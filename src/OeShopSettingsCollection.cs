/*
 * Stores settings documents in the OeShopSettings collection of a shared database, and settings
 * pictures in a separate file bucket. Save and Update both upsert by Id, and lookups go by shop
 * number. A picture's id string is first turned into file info, then that info is passed on to
 * fetch the bytes.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System.Linq;
using CustomerShopMongoConnection;
namespace OeShopSettings.Business
{
    public class OeShopSettingsCollection
    {
        private readonly FilterDefinitionBuilder<Business.OeShopSettings> _filter;
        private IMongoCollection<Business.OeShopSettings> Collection { get; }
        private readonly GridFsHandler _bucket;

        public OeShopSettingsCollection()
        {
            Collection = CustomerShopMongoSingleton.Database.GetCollection<Business.OeShopSettings>("OeShopSettings");
            _filter = Builders<Business.OeShopSettings>.Filter;
            _bucket = new GridFsHandler("OeShopSettingPictures");
        }
        public void Update(Business.OeShopSettings settings)
        {
            // The Id is set before replacing so the upsert filter matches a concrete key rather
            // than null.
            settings.Id ??= ObjectId.GenerateNewId().ToString();
            Collection.ReplaceOne(_filter.Eq(p => p.Id, settings.Id), settings, new UpdateOptions { IsUpsert = true });
        }
        public void Save(Business.OeShopSettings settings)
        {
            Update(settings);
        }
        public Business.OeShopSettings GetByOeShopId(int oeShopId)
        {
            // Returns null when no document matches, and throws if two documents share the shop
            // number.
            return Collection.Find(p => p.OeShopId == oeShopId).SingleOrDefault();
        }

        public string SetSettingsPicture(byte[] bytes,string filename)
        {
            return _bucket.UploadBytes(filename, bytes).ToString();
        }

        public GridFsFile GetSettingsFileInfo(string id)
        {
            // Throws if the id string is not a valid ObjectId.
            return _bucket.GetFile(new ObjectId(id));
        }

        public byte[] GetSettingsFileBytes(GridFsFile info)
        {
            return _bucket.DownloadBytes(info);
        }

    }
}
