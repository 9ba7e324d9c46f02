/*
 * Defines the JSON shape of purchase packages: a regular section with sale settings and a list of
 * in-app products, and a special-offer section with its own product list. The serializer fills
 * each property from the key in its JsonDataMember attribute. Members marked JsonDataMemberIgnore,
 * such as the formatted price and the item state, are left for other code to set after parsing.
 * Every class has a ToString that builds a multi-line text dump, nesting each child's dump and
 * skipping null entries in product lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects
{
  [JsonDataContract]
  public class PurchasePackagesObj
  {
    public PurchasePackagesObj() {
    }

    [JsonDataMember(Name = "regular")]
    public Regular Regular { get; set; }

    [JsonDataMember(Name = "special")]
    public Special Special { get; set; }

    /// <summary>
    /// Excluded from JSON and computed on each read. It is true only when a special section exists
    /// and its product list is neither null nor empty.
    /// </summary>
    [JsonDataMemberIgnore]
    public bool HasSpecialOffer
    {
      get { return Special != null && !Special.SpecialInAppProducts.IsNullOrEmpty(); }
    }

    /// <summary>
    /// Error has no JsonDataMember attribute, so no JSON key name is mapped for it here.
    /// </summary>
    public String Error { get; set; }

    public override string ToString()
    {
      var s = new StringBuilder();
      s.AppendLine("[PurchasePackagesObj]");

      // Null sections are skipped, so an object with neither section prints only the header line.
      if (Regular != null) s.AppendLine(Regular.ToString());
      if (Special != null) s.AppendLine(Special.ToString());

      return s.ToString();
    }
  }

  [JsonDataContract]
  public class Regular
  {
    public Regular()
    {
    }

    [JsonDataMember(Name = "version")]
    public int Version { get; set; }

    [JsonDataMember(Name = "is_sale")]
    public bool IsSale { get; set; }

    [JsonDataMember(Name = "title")]
    public string Title { get; set; }

    [JsonDataMember(Name = "sale_pic_url")]
    public string SalePicUrl { get; set; }

    [JsonDataMember(Name = "sale_time_end_sec")]
    public int SaleTimeEndSecs { get; set; }

    [JsonDataMember(Name = "step")]
    public int Step { get; set; }

    [JsonDataMember(Name = "bonus_value")]
    public int BonusValue { get; set; }

    [JsonDataMember(Name = "items")]
    public List<InAppProduct> InAppProducts { get; set; }

    public override string ToString()
    {
      var s = new StringBuilder();

      s.AppendLine("[Regular]");
      s.AppendLine("Version: " + Version);
      s.AppendLine("IsSale: " + IsSale);
      s.AppendLine("Title: " + Title);
      s.AppendLine("SalePicUrl: " + SalePicUrl);

      s.AppendLine("InAppProducts:");
      // This guard covers a missing items key as well as an empty list. In both cases only the
      // InAppProducts: label is written.
      if (!InAppProducts.IsNullOrEmpty())
        foreach (var product in InAppProducts)
        {
          if (product == null) continue;
          s.AppendLine(product.ToString());
        }

      return s.ToString();
    }
  }

  [JsonDataContract]
  public class InAppProduct
  {
    public InAppProduct()
    {
    }

    /// <summary>
    /// Not read from JSON, so it stays null after parsing until other code assigns it.
    /// </summary>
    [JsonDataMemberIgnore]
    public string FormatedPrice { get; set; }

    [JsonDataMember(Name = "market_id")]
    public string MarketId { get; set; }

    [JsonDataMember(Name = "price")]
    public float Price { get; set; }

    [JsonDataMember(Name = "sale_price")]
    public float SalePrice { get; set; }

    [JsonDataMember(Name = "coins")]
    public int Coins { get; set; }

    [JsonDataMember(Name = "sale_coins")]
    public int SaleCoins { get; set; }

    [JsonDataMember(Name = "sale_free_percentage")]
    public int SaleFreePercentage { get; set; }

    /// <summary>
    /// Also excluded from JSON, so after parsing it holds the enum's default value.
    /// </summary>
    [JsonDataMemberIgnore]
    public SpecialSaleItemState ItemState { get; set; }

    /// <summary>
    /// Separate from Regular.IsSale and not parsed, so it stays false until other code sets it.
    /// </summary>
    [JsonDataMemberIgnore]
    public bool IsSale { get; set; }

    public override string ToString()
    {
      var s = new StringBuilder();

      s.AppendLine("[InAppProduct]");
      s.AppendLine("MarketId: " + MarketId);
      s.AppendLine("Price: " + Price);
      s.AppendLine("SalePrice: " + SalePrice);
      s.AppendLine("Coins: " + Coins);
      s.AppendLine("SaleCoins: " + SaleCoins);
      s.AppendLine("ItemState: " + ItemState);

      return s.ToString();
    }
  }

  [JsonDataContract]
  public class Special
  {
    public Special()
    {
    }

    [JsonDataMember(Name = "title")]
    public string Title { get; set; }

    /// <summary>
    /// The property name differs from the JSON key; the value is filled from bg_url.
    /// </summary>
    [JsonDataMember(Name = "bg_url")]
    public string ImageUrl { get; set; }

    [JsonDataMember(Name = "items")]
    public List<SpecialInAppProduct> SpecialInAppProducts { get; set; }

    public override string ToString()
    {
      var s = new StringBuilder();

      s.AppendLine("[Special]");
      s.AppendLine("Title: " + Title);
      s.AppendLine("ImageUrl: " + ImageUrl);
      // Unlike Regular, no label line comes before the product dumps, so an empty or missing list
      // adds nothing after ImageUrl.
      if(!SpecialInAppProducts.IsNullOrEmpty())
        foreach (var product in SpecialInAppProducts)
        {
          if (product == null) continue;
          s.AppendLine(product.ToString());
        }

      return s.ToString();
    }
  }
  [JsonDataContract]
  public class SpecialInAppProduct
  {
    public SpecialInAppProduct()
    {
    }

    [JsonDataMember(Name = "market_id")]
    public string MarketId { get; set; }

    [JsonDataMember(Name = "price")]
    public float Price { get; set; }

    [JsonDataMember(Name = "old_price")]
    public float OldPrice { get; set; }

    [JsonDataMember(Name = "coins")]
    public int Coins { get; set; }

    public override string ToString()
    {
      var s = new StringBuilder();

      s.AppendLine("[SpecialInAppProduct]");
      s.AppendLine("MarketId: " + MarketId);
      s.AppendLine("Price: " + Price);
      s.AppendLine("OldPrice: " + OldPrice);
      s.AppendLine("Coins: " + Coins);

      return s.ToString();
    }
  }

}
