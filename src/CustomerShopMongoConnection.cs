/*
 * Opens one shared MongoDB database and wraps a named GridFS bucket in it to store byte arrays and
 * read them back. The connection string comes from CUSTOMERSHOP_MONGO, or localhost when that
 * variable is unset. An upload returns an ObjectId, GetFile turns that id into file metadata, and
 * DownloadBytes takes that metadata to fetch the contents.
 */
global using GridFsFile = MongoDB.Driver.GridFS.GridFSFileInfo;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.GridFS;

namespace CustomerShopMongoConnection
{
    public static class CustomerShopMongoSingleton
    {
        /// <summary>
        /// Built once, on first use of the class, and shared by every handler.
        /// </summary>
        public static IMongoDatabase Database { get; } = new MongoClient(System.Environment.GetEnvironmentVariable("CUSTOMERSHOP_MONGO") ?? "mongodb://localhost").GetDatabase("CustomerShop");
    }

    public class GridFsHandler
    {
        private readonly GridFSBucket _bucket;

        public GridFsHandler(string bucketName)
        {
            _bucket = new GridFSBucket(CustomerShopMongoSingleton.Database, new GridFSBucketOptions { BucketName = bucketName });
        }
        public ObjectId UploadBytes(string filename, byte[] bytes)
        {
            return _bucket.UploadFromBytes(filename, bytes);
        }
        public GridFsFile GetFile(ObjectId id)
        {
            // Returns null when no file has this id.
            return _bucket.Find(Builders<GridFsFile>.Filter.Eq(p => p.Id, id)).FirstOrDefault();
        }
        public byte[] DownloadBytes(GridFsFile info)
        {
            return _bucket.DownloadAsBytes(info.Id);
        }
    }
}
