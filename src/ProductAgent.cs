/*
 * Shape of the category filter metadata. Most lists group their values by CategoryID, so brands,
 * styles, materials, price ranges and extra attributes are looked up per category. Brands nest
 * their series, and several entries carry a Sequence for ordering.
 */
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class CategoryMetaRequestData
{
	public int CustomerID { get; set; }
	public int PurposeType { get; set; }
	public int ClientOSType { get; set; }
	/// <summary>
	/// Nullable menu id; an unset value is sent as null with default Json.NET settings.
	/// </summary>
	public int? ClientMenuID { get; set; }
	public bool Has3DModel { get; set; }
	public string LanguageCode { get; set; }
}

public class CategoryMetaReponseData : defaultData
{
	public CategoryMetaReponseResultData Result { get; set; }
}

public class CategoryMetaReponseResultData
{
	public List<BrandSeriesData> BrandSeries { get; set; }
	public List<BrandNamesData> BrandNames { get; set; }
	public List<StylesData> Styles { get; set; }
	public List<MaterialsData> Materials { get; set; }
	public List<PriceRangsData> PriceRangs { get; set; }
	public List<ProductExtraDataData> ProductExtraData { get; set; }
	public List<BrandSequencesData> BrandSequences { get; set; }
	/// <summary>
	/// BrandSequences and CompanyColors are the two lists not keyed by CategoryID.
	/// </summary>
	public List<CompanyColorsData> CompanyColors { get; set; }
}

public class BrandSeriesData
{
	public int CategoryID { get; set; }
	public List<BrandsData> Brands { get; set; }
}

public class BrandsData
{
	public int ID { get; set; }
	public string Name { get; set; }
	public int Sequence { get; set; }
	public List<SeriseData> Series { get; set; }
}

public class SeriseData
{
	public int ID { get; set; }
	public string Name { get; set; }
	public int Sequence { get; set; }
}

public class BrandNamesData
{
	public int CustomerID { get; set; }
	public int CategoryID { get; set; }
	public List<string> Names { get; set; }
}

public class StylesData
{
	public int CategoryID { get; set; }
	public List<string> Names { get; set; }
}

public class MaterialsData
{
	public int CategoryID { get; set; }
	public List<string> Names { get; set; }
}

public class PriceRangsData
{
	public int CategoryID { get; set; }
	public List<PriceRangesChildData> PriceRanges { get; set; }
}

public class PriceRangesChildData
{
	/// <summary>
	/// The name, underscore included, is the key a default Json.NET serializer uses for this field.
	/// </summary>
	public int _CategoryID { get; set; }
	public string Description { get; set; }
	/// <summary>
	/// Both bounds are nullable, so either end of a range can be missing.
	/// </summary>
	public double? FromPrice { get; set; }
	public double? ToPrice { get; set; }
}

public class ProductExtraDataData
{
	public int CategoryID { get; set; }
	public List<ProductExtraDatasData> ExtraDatas { get; set; }

}

public class ProductExtraDatasData
{
	public int ConfID { get; set; }
	public string Description { get; set; }
	public List<string> Values { get; set; }

}

public class BrandSequencesData
{
	public string Name { get; set; }
	public int Sequence { get; set; }
	/// <summary>
	/// CompanySequence is a double, unlike the int Sequence, so fractional values survive
	/// deserialization.
	/// </summary>
	public double CompanySequence { get; set; }
}

public class CompanyColorsData
{
	public int ID { get; set; }
	/// <summary>
	/// The color is kept as a hex string; nothing here parses it into a Unity color.
	/// </summary>
	public string ColorHEX { get; set; }
	public string ColorName { get; set; }
	public string LanguageValue { get; set; }
	public int Sequence { get; set; }
}
