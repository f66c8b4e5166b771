/*
 * These xUnit tests check that OeShopSettingsCollection saves, updates and finds settings by shop
 * id, and that a stored picture's info and bytes come back by the returned id.
 */
using System;
using Xunit;

namespace OeShopSettings.Business;

public class OeShopSettingsCollectionTests
{
    private readonly OeShopSettingsCollection _collection = new();

    [Fact]
    public void SettingsAreSavedUpdatedAndFoundByShop()
    {
        // Next() never returns int.MaxValue, so shop + 1 below cannot overflow.
        var shop = Random.Shared.Next();
        var first = new OeShopSettings { OeShopId = shop };
        _collection.Save(first);
        _collection.Save(new OeShopSettings { OeShopId = shop + 1, ShopFooter = "b" });
        first.ShopFooter = "a";
        _collection.Update(first);
        Assert.Equal("a", _collection.GetByOeShopId(shop).ShopFooter);
        Assert.Equal("b", _collection.GetByOeShopId(shop + 1).ShopFooter);
        // -shop - 1 is at most -1, so it never matches either saved shop.
        Assert.Null(_collection.GetByOeShopId(-shop - 1));
    }

    [Fact]
    public void PictureComesBackById()
    {
        var bytes = new byte[300000];
        Random.Shared.NextBytes(bytes);
        var info = _collection.GetSettingsFileInfo(_collection.SetSettingsPicture(bytes, "a.png"));
        Assert.Equal("a.png", info.Filename);
        Assert.Equal(bytes, _collection.GetSettingsFileBytes(info));
        // Twenty-four 'a' characters form valid hex, so the lookup runs and finds nothing.
        Assert.Null(_collection.GetSettingsFileInfo(new string('a', 24)));
        // The test expects a non-hex id to throw.
        Assert.Throws<FormatException>(() => _collection.GetSettingsFileInfo("a.png"));
    }
}
